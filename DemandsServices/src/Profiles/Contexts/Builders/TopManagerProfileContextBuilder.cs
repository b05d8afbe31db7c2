/*
 * Gives an active top-manager appointment the access-holder ids of every non-deleted org unit
 * returned by GetOrgUnitSubordinates. Any other profile leaves the scope unchanged.
 */
using System.Linq;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;

namespace Demands.Services.Profiles.Contexts.Builders;

class TopManagerProfileContextBuilder : IProfileContextBuilder
{
    public void Apply(Profile profile, ProfileContext context)
    {
        // Топ-менеджер должен видеть всё своё подразделение, включая подчинённые.
        if (!profile.Appointment.IsTopManager() || !profile.Appointment.IsActive)
            return;

        profile.Appointment.GetOrgUnitSubordinates()
            .Where(x => !x.IsDeleted)
            .Select(x => x.GetAccessHolderId())
            .ForEach(x => context.ViewDemandScope.Add(x));
    }
}
