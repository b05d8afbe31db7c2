/*
 * For profiles that are not representative appointments, widens the view scope with the
 * access-holder id of each non-deleted org unit. The units are those of every representative
 * relation of the real employee, together with all their descendants.
 */
using System.Linq;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;

namespace Demands.Services.Profiles.Contexts.Builders;

class RepresentativeProfileContextBuilder : IProfileContextBuilder
{
    /// <summary>
    /// Set only by the constructor.
    /// </summary>
    private readonly IOrgRelationService _orgRelationService;

    public void Apply(Profile profile, ProfileContext context)
    {
        // Representative-appointment profiles leave the scope unchanged. For all other profiles,
        // relations are looked up by the real employee, not by the appointment.
        if (profile.Type == ProfileType.RepresentativeAppointment)
            return;

        // Если Представитель, то добавить все Подразделения представителя в его контекст

        _orgRelationService.GetRepresentativeRelations(profile.RealEmployee)
            .Select(x => x.OrgUnit)
            .ToList()
            .SelectMany(x => x.GetOrgUnitAndDescendants())
            .Where(x => !x.IsDeleted)
            .ForEach(x => context.ViewDemandScope.Add(x.GetAccessHolderId()));
    }

    public RepresentativeProfileContextBuilder(IOrgRelationService orgRelationService)
    {
        _orgRelationService = orgRelationService;
    }
}
