using Demands.Core.Model;
using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Components
{
    /// <summary>
    /// A part of the document index definition; every registered one adds its tokens to the
    /// definition of <see cref="DocumentDetails"/>.
    /// </summary>
    public interface IDocumentComponentDefinition
    {
        void Configure(IDocumentDefinitionBuilder<DocumentDetails> builder);
    }
}
