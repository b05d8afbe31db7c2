/*
 * Carries the edited approver list and the purposes open to editing; the two slot lists report
 * which approval slots the edit started or reset.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Edits the list of approvers.</summary>
public class EditApprovementDocumentCommand : DocumentCommand
{
    /// <summary>
    /// All four lists start empty, never null.
    /// </summary>
    public EditApprovementDocumentCommand()
    {
        Approvers = new();
        EditablePurposes = new();
        StartedApprovementSlots = new();
        ResetApprovementSlots = new();
    }

    public List<DocumentApprover> Approvers { get; set; }

    public List<string> EditablePurposes { get; set; }

    public List<ApprovementSlot> StartedApprovementSlots { get; set; }

    public List<ApprovementSlot> ResetApprovementSlots { get; set; }
}
