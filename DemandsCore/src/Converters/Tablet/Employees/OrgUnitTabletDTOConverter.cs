/*
 * Maps org units to tablet DTOs with a short name, the boss's name and, for block-level units, the
 * parent unit. DTOs or Guids map back by fetching the unit from the org unit service, so only the
 * id decides the result.
 */
using System;
using AutoMapper;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Tablet.DTO.Employee;

namespace Demands.Core.Converters.Tablet.Employees;

public class OrgUnitTabletDTOConverter : AutomapperTabletDTOConverter<OrgUnit, OrgUnitTabletDTO>
{
    private IOrgUnitService OrgUnitService => Service<IOrgUnitService>.GetInstance();

    public override void Configure(MapperConfigurationExpression config)
    {
        config.CreateMap<OrgUnit, OrgUnitTabletDTO>()
            .ForMember(x => x.ShortName, x => x.MapFrom((u, _) => u.ToShortName()))
            .ForMember(x => x.BossName, x => x.MapFrom(GetBossName))
            .ForMember(x => x.HiLevelOrgUnit, x => x.MapFrom(GetHiLevelOrgUnit));
            
        config.CreateMap<OrgUnitTabletDTO, OrgUnit>().ConvertUsing(Convert);
        config.CreateMap<Guid, OrgUnit>().ConvertUsing(Convert);
    }

    private string GetBossName(OrgUnit orgUnit, OrgUnitTabletDTO a)
    {
        var boss = orgUnit.Boss;

        // A unit with no boss gets a null BossName.
        return boss?.GetLastNameWithInitials();
    }

    private OrgUnit Convert(OrgUnitTabletDTO dto, OrgUnit a)
    {
        // A null DTO maps to null without a service call.
        return dto == null ? null : OrgUnitService.Get(dto.Id);
    }
    
    private OrgUnit Convert(Guid id, OrgUnit a)
    {
        return OrgUnitService.Get(id);
    }
        
    private OrgUnit GetHiLevelOrgUnit(OrgUnit orgUnit, OrgUnitTabletDTO a)
    {
        // The parent is exposed only for Block-level units. Units at any other level, and a Block
        // with no parent, get default, which is null.
        return orgUnit.Level == OrgUnitLevel.Block && orgUnit.HiLevelOrgUnit != null
            ? orgUnit.HiLevelOrgUnit
            : default
        ;
    }
}
