using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Sets the controllers of an implementation task seat.</summary>
public class SetControllersDocumentCommand : DocumentCommand
{
    /// <summary>One controller of the implementation task.</summary>
    public class Controller
    {
        public Appointment Appointment { get; set; }
    }

    public SetControllersDocumentCommand()
    {
        Controllers = new();
    }

    /// <summary>The control seat of an implementation task whose controllers are set.</summary>
    public ImplementationControlSeat Seat { get; set; }

    public List<Controller> Controllers { get; set; }

    /// <summary>Filled when the command runs.</summary>
    public List<ImplementationControlSeat> NewSeats { get; set; } = new();

    public List<ImplementationControlSeat> RemovedSeats { get; set; } = new();
}
