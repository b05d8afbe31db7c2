using Demands.Application.View.DTO.DocumentLists;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Application.View
{
    /// <summary>
    /// Adds badges to the implementation slots and tasks of a document as the profile sees them;
    /// every registered provider contributes its own.
    /// </summary>
    public interface IBadgesViewProvider
    {
        List<BadgeViewDTO> GetBadges(Document document, ImplementationSlot slot, Profile profile);

        List<BadgeViewDTO> GetBadges(Document document, ImplementationTask task, Profile profile);
    }
}
