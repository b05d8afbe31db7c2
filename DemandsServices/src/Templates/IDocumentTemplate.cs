using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Services.Templates;

/// <summary>
/// The printed form of a document: which template renders it and what the printout includes.
/// </summary>
public interface IDocumentTemplate
{
    /// <summary>Name of the template that renders the document.</summary>
    string Name { get; }

    Document Document { get; }

    /// <summary>Attachments appended to the printout after the document.</summary>
    IReadOnlyCollection<Attachment> Attachments { get; set; }

    /// <summary>Whether appended attachments get a footer naming the document.</summary>
    bool AddDocumentFooterToAttachments { get; }

    /// <summary>Whether the result is converted to PDF/A.</summary>
    bool ConvertToPdfA { get; }

    /// <summary>The scanned original to print instead of rendering the document, if any.</summary>
    Guid? DocumentScanAttachmentId { get; set; }

    /// <summary>Whether the acquaintance sheet is printed.</summary>
    bool AddAcquaintance { get; set; }

    /// <summary>Whether the implementation sheet is printed.</summary>
    bool AddImplementation { get; set; }

    /// <summary>Whether the approval sheet of outgoing correspondence is printed.</summary>
    bool AddOutgoingCorrespondenceApprovementList { get; set; }
}
