/*
 * For every profile except representative-appointment ones, adds the id of each org group whose
 * composition lists the profile's appointment among its holders. The composition is fetched
 * separately for each group in turn.
 */
using System.Linq;
using Demands.Core;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;

namespace Demands.Services.Profiles.Contexts.Builders;

class OrgGroupMembershipProfileContextBuilder : IProfileContextBuilder
{
    private IOrgGroupService OrgGroupService => Service<IOrgGroupService>.GetInstance();

    public void Apply(Profile profile, ProfileContext context)
    {
        if (profile.Type == ProfileType.RepresentativeAppointment)
            return;

        foreach (var orgGroup in OrgGroupService.GetAll())
        {
            var composition = OrgGroupService.GetComposition(orgGroup);

            if (composition.HoldersIds.Contains(profile.Appointment.Id))
                context.ViewDemandScope.Add(orgGroup.Id);
        }
    }
}
