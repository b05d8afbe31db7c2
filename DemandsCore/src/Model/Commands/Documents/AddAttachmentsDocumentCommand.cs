/*
 * Carries the attachments to add, starting from an empty list so callers can append directly.
 */
namespace Demands.Core.Model.Commands.Documents;

/// <summary>Adds attachments to the document.</summary>
public class AddAttachmentsDocumentCommand : DocumentCommand
{
    public AddAttachmentsDocumentCommand()
    {
        Attachments = new();
    }

    public List<Attachment> Attachments { get; set; }
}
