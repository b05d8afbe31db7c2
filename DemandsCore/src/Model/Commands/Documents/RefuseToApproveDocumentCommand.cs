using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>The approver refuses to consider the document.</summary>
public class RefuseToApproveDocumentCommand : DocumentCommand
{
    public ApprovementSlot Slot { get; set; }

    public string Comment { get; set; }

    /// <summary>Filled when the command runs.</summary>
    public List<ApprovementSlot> StartedApprovementSlots { get; set; } = new();

    public List<ImplementationSlot> StartedImplementationSlots { get; set; } = new();
}
