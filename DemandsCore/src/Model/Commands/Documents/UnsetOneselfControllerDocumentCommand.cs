namespace Demands.Core.Model.Commands.Documents;

/// <summary>The user stops controlling an implementation task.</summary>
public class UnsetOneselfControllerDocumentCommand : DocumentCommand
{
    public string Comment { get; set; }

    public ImplementationControlSeat Seat { get; set; }
}
