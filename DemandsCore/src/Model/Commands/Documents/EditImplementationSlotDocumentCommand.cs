using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Edits an implementation slot (deadline, task).</summary>
public class EditImplementationSlotDocumentCommand : DocumentCommand
{
    public ImplementationSlot Slot { get; set; }

    public DateTime? Deadline { get; set; }
}
