/*
 * Takes the appointments whose acquaintance is revoked and gets back, in RevokedSlots, the
 * acquaintance slots the run revoked.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Revokes acquaintance slots sent earlier.</summary>
public class RevokeAcquaintanceDocumentCommand : DocumentCommand
{
    /// <summary>
    /// Both lists start empty, never null.
    /// </summary>
    public RevokeAcquaintanceDocumentCommand()
    {
        AcquaintanceAppointments = new();
        RevokedSlots = new();
    }

    public List<Appointment> AcquaintanceAppointments { get; set; }

    public List<AcquaintanceSlot> RevokedSlots { get; set; }
}
