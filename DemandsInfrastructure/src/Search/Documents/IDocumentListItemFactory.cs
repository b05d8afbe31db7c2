using Demands.Core.Model.Documents;
using Demands.Core.Model.Search;
using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search.Documents;

/// <summary>
/// Builds document list items (plain or with tasks) from the tokens the index holds for a document.
/// </summary>
public interface IDocumentListItemFactory
{
    /// <summary>Names of the tokens a plain list item is read from, with the sort token.</summary>
    string[] GetRequiredTokenDefinitions(TokenDefinition sortTokenDefinition);

    /// <summary>Names of the tokens a list item with tasks is read from, with the sort token.</summary>
    string[] GetWithTasksRequiredTokenDefinitions(TokenDefinition sortTokenDefinition);

    /// <summary>A found document's item; null when a required token is missing.</summary>
    DocumentListItem Create(IDocumentEntry entry, TokenDefinition sortTokenDefinition);

    DocumentListItem CreateWithTasks(IDocumentEntry entry, TokenDefinition sortTokenDefinition);

    /// <summary>The item of a document converted without the index; every required token must be there.</summary>
    DocumentListItem Create(Guid documentId, TokensList tokens, TokenDefinition sortTokenDefinition);

    DocumentListItem CreateWithTasks(Guid documentId, TokensList tokens, TokenDefinition sortTokenDefinition);
}
