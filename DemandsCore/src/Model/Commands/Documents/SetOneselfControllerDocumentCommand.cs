using Demands.Core.Model.Documents;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>The user becomes a controller of an implementation task.</summary>
public class SetOneselfControllerDocumentCommand : DocumentCommand
{
    public ImplementationTask Task { get; set; }

    /// <summary>Filled when the command runs.</summary>
    public ImplementationControlSeat NewSeat { get; set; }
}
