using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>Sends the document to appointments and org units for acquaintance.</summary>
public class SendToAcquaintanceDocumentCommand : DocumentCommand
{
    public SendToAcquaintanceDocumentCommand()
    {
        AcquaintanceAppointments = new();
        AcquaintanceOrgUnits = new();
    }

    public ApprovementSlot Slot { get; set; }

    public List<Appointment> AcquaintanceAppointments { get; set; }

    public List<OrgUnit> AcquaintanceOrgUnits { get; set; }

    public string Comment { get; set; }

    /// <summary>Filled when the command runs.</summary>
    public List<AcquaintanceSlot> StartedAcquaintanceSlots { get; set; } = new();
}
