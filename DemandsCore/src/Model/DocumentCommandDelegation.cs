using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model;

/// <summary>
/// Marks a command run on the granter's behalf under a signed empowerment slot of the document:
/// the receiver profile runs it, the granter is the one it is done for.
/// </summary>
public class DocumentCommandDelegation
{
    public Guid EmpowermentSlotId { get; set; }

    public Appointment Granter { get; set; }

    public Profile ReceiverProfile { get; set; }

    public DateTime GrantTime { get; set; }

    public EmpowermentSlot GetEmpowermentSlot(Document document) =>
        document?.Empowerment.FirstOrDefault(x => x.Id == EmpowermentSlotId);
}
