/*
 * Names the implementation slot to revoke and a comment; the document type's action revokes it.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Revokes an implementation slot.</summary>
public class RevokeImplementationSlotDocumentCommand : DocumentCommand
{
    public ImplementationSlot Slot { get; set; }

    public string Comment { get; set; }
}
