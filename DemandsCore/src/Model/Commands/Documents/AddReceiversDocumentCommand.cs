/*
 * Carries receivers to add and those already present, and returns the approval slots its run
 * creates and starts.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Adds receivers to the document.</summary>
public class AddReceiversDocumentCommand : DocumentCommand
{
    public AddReceiversDocumentCommand()
    {
        // Both input lists start empty, so callers and the action never see null.
        Receivers = new();
        ExistingReceivers = new();
    }

    public List<Appointment> Receivers { get; set; }

    public List<Appointment> ExistingReceivers { get; set; }

    /// <summary>Filled when the command runs.</summary>
    public List<ApprovementSlot> NewApprovementSlots { get; set; } = new();

    public List<ApprovementSlot> StartedApprovementSlots { get; set; } = new();
}
