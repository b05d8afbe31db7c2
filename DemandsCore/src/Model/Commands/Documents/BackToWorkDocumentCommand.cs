/*
 * Names the implementation slot and a comment; RevokedSlots starts empty from the constructor and
 * collects the slots the run revokes.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Returns the document to work, revoking implementation slots.</summary>
public class BackToWorkDocumentCommand : DocumentCommand
{
    public BackToWorkDocumentCommand()
    {
        RevokedSlots = new();
    }

    public ImplementationSlot Slot { get; set; }

    public string Comment { get; set; }

    public List<ImplementationSlot> RevokedSlots { get; set; }
}
