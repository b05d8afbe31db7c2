using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Signatures;

/// <summary>
/// A request to the owner to sign an empowerment: once signed, the sender may run the listed
/// document commands on the owner's behalf.
/// </summary>
public class EmpowermentSlot : SignatureSlot
{
    public EmpowermentSlot()
    {
        DelegatedCommandsTypes = new List<Type>();
    }

    public EmpowermentState EmpowermentState { get; set; }

    public Appointment Sender { get; set; }

    /// <summary>An empowerment starts when it is sent, which is when its slot is made.</summary>
    public DateTime? StartDate => CreateTime;

    /// <summary>The correction list the owner made while considering the empowerment.</summary>
    public ScratchList ScratchList { get; set; }

    /// <summary>Types of the document commands the empowerment covers.</summary>
    public List<Type> DelegatedCommandsTypes { get; set; }
}
