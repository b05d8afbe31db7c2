using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Common part of sending a document for approval.</summary>
public abstract class SendToApprovementBaseDocumentCommand : DocumentCommand
{
    /// <summary>Filled when the command runs.</summary>
    public List<ApprovementSlot> StartedApprovementSlots { get; set; } = new();

    public List<ImplementationSlot> StartedImplementationSlots { get; set; } = new();
}
