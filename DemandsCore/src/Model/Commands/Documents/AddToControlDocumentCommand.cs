namespace Demands.Core.Model.Commands.Documents;

/// <summary>Puts the document under the user's control.</summary>
public class AddToControlDocumentCommand : DocumentCommand
{
    /// <summary>Filled when the command runs.</summary>
    public DocumentControlSeat AddedControlSeat { get; set; }
}
