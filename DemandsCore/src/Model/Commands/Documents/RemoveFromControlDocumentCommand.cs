namespace Demands.Core.Model.Commands.Documents;

/// <summary>Takes the document off the user's control.</summary>
public class RemoveFromControlDocumentCommand : DocumentCommand
{
    /// <summary>Filled when the command runs.</summary>
    public DocumentControlSeat RemovedControlSeat { get; set; }
}
