using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

public interface IRevokeAcquaintanceDocumentAction
{
    /// <summary>The acquaintance slots the profile may revoke.</summary>
    List<AcquaintanceSlot> GetRevokableSlots(Document document, Profile profile);
}
