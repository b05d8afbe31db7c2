using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>The implementor refuses to implement.</summary>
public class RefuseToImplementDocumentCommand : DocumentCommand
{
    public ImplementationSlot Slot { get; set; }

    public string Comment { get; set; }

    /// <summary>Filled when the command runs.</summary>
    public List<ImplementationSlot> StartedImplementationSlots { get; set; } = new();
}
