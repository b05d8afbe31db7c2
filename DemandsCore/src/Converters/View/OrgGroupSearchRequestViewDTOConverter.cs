/*
 * Adjusts the DTO-to-entity mapping for org groups: IsDeleted is never taken from the DTO, and a
 * null Id gets a fresh GUID on each mapping.
 */
namespace Demands.Core.Converters.View;

using System;
using Application.View.DTO.OrgGroups;
using AutoMapper;
using Model.Organization.OrgGroups;

public class OrgGroupSearchRequestViewDTOConverter : AutomapperViewDTOConverter<OrgGroup, OrgGroupViewDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<OrgGroupViewDTO, OrgGroup> config)
    {
        base.ConfigureFromDTO(config);
        config.ForMember(x => x.IsDeleted, x => x.Ignore());
        config.ForMember(x => x.Id, x => x.MapFrom(g => g.Id ?? Guid.NewGuid()));
    }
}
