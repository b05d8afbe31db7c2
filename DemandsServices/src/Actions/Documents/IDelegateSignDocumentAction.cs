using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

public interface IDelegateSignDocumentAction
{
    /// <summary>The appointments the profile may hand the slot's decision to.</summary>
    HashSet<Appointment> GetPotentialDelegationSigners(ApprovementSlot slot, Profile profile);
}
