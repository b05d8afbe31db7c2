using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

public interface IEscalateSignDocumentAction
{
    /// <summary>The superiors the profile may pass the slot's decision up to.</summary>
    HashSet<Appointment> GetPotentialEscalationSigners(ApprovementSlot slot, Profile profile);
}
