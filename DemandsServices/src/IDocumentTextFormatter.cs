using Demands.Core.Model;

namespace Demands.Services;

/// <summary>Finds document numbers in texts and turns them into links.</summary>
public interface IDocumentTextFormatter
{
    /// <summary>The text with every number of a referenced document wrapped in a link.</summary>
    string FormatLinkedDocuments(string text, IEnumerable<DocumentInfo> documents, Guid currentDocumentId);

    /// <summary>The text with every link tag around a document number replaced by the bare number.</summary>
    string RemoveLinkedDocuments(string text);
}
