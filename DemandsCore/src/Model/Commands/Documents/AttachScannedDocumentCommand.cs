namespace Demands.Core.Model.Commands.Documents;

/// <summary>Attaches a scan of the signed paper document.</summary>
public class AttachScannedDocumentCommand : DocumentCommand
{
    public Attachment ScannedDocument { get; set; }
}
