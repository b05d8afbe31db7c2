using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Signs an implementation slot as implemented.</summary>
public class ImplementDocumentCommand : DocumentCommand
{
    public ImplementationSlot Slot { get; set; }

    public string Comment { get; set; }

    /// <summary>Filled when the command runs.</summary>
    public List<ImplementationSlot> StartedImplementationSlots { get; set; } = new();

    public List<VerificationSlot> StartedVerificationSlots { get; set; } = new();
}
