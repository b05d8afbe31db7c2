/*
 * Turns an org unit into a one-way plate view DTO: the title is the unit's display name and the
 * subtitle is the path of its ancestors' names.
 */
namespace Demands.Core.Converters.View;

using System.Linq;
using Application.View.DTO;
using AutoMapper;
using Model.Organization;
using Services.Extensions;

internal sealed class OrgUnitPlateViewDTOConverter : AutomapperViewDTOConverter<OrgUnit, PlateViewDTO>
{
    protected override bool OnlyConvertToDTO => true;

    protected override void ConfigureToDTO(IMappingExpression<OrgUnit, PlateViewDTO> config)
    {
        base.ConfigureToDTO(config);

        config.ForMember(x => x.Title, x => x.MapFrom(o => o.DisplayName));
        config.ForMember(x => x.Subtitle, x => x.MapFrom(o => GetSubtitle(o)));
    }

    /// <summary>
    /// If GetAncestors yields them nearest first, e.g. Team, Dept, Root, the reversal makes the
    /// subtitle read Root/Dept/Team.
    /// </summary>
    private object GetSubtitle(OrgUnit orgUnit) => orgUnit.GetAncestors().Select(x => x.DisplayName).Reverse().ToSeparatedString("/");
}
