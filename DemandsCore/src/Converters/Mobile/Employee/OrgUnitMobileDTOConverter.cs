/*
 * Maps organisational units to and from the mobile DTO, building every map itself in Configure
 * rather than through the To/From hooks used by the other converters. Going out, it computes the
 * short name, the full name with the parent unit, the boss name and, for some units, a nested
 * parent DTO. Coming in, a DTO, a Guid or a nullable Guid is resolved to a stored unit by Id
 * through the org unit service. A unit can also be reduced to its Id.
 */
using AutoMapper;
using Demands.Application.Mobile;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Mobile.DTO.Employee;
using System;

namespace Demands.Core.Converters.Mobile.Employee
{
    public class OrgUnitMobileDTOConverter : AutomapperMobileDTOConverter<OrgUnit, OrgUnitMobileDTO>
    {
        /// <summary>
        /// The service is looked up again on every access, not cached.
        /// </summary>
        private Services.IOrgUnitService OrgUnitService => Service<Services.IOrgUnitService>.GetInstance();

        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<OrgUnit, OrgUnitMobileDTO>()
                .ForMember(x => x.ShortName, x => x.MapFrom((u, _) => u.ToShortName()))
                .ForMember(x => x.BossName, x => x.MapFrom(GetBossName))
                .ForMember(x => x.Name, x => x.MapFrom((u, _) => u.ToFullNameWithHiLevelOrgUnit()))
                .ForMember(x => x.HiLevelOrgUnit, x => x.MapFrom(GetHiLevelOrgUnit));

            config.CreateMap<OrgUnitMobileDTO, OrgUnit>().ConvertUsing(Convert);
            config.CreateMap<Guid, OrgUnit>().ConvertUsing(Convert);
            config.CreateMap<Guid?, OrgUnit>().ConvertUsing(Convert);

            config.CreateMap<OrgUnit, Guid>().ConvertUsing(x => x.Id);
        }

        private string GetBossName(OrgUnit orgUnit, OrgUnitMobileDTO _)
        {
            // For units of this literal Type, the Description is shown as the boss name. Otherwise
            // the boss's last name with initials is used, or null when no boss is set.
            return orgUnit.Type == "Директорат"
                       ? orgUnit.Description
                       : orgUnit.Boss?.GetLastNameWithInitials();
        }

        private OrgUnit Convert(OrgUnitMobileDTO dto, OrgUnit _)
        {
            // Only the DTO's Id is read. Its other fields are discarded, and whatever the service
            // returns for that Id is the result.
            return dto == null
                       ? null
                       : OrgUnitService.Get(dto.Id);
        }

        private OrgUnit Convert(Guid id, OrgUnit _)
        {
            return OrgUnitService.Get(id);
        }

        private OrgUnit Convert(Guid? id, OrgUnit _)
        {
            return id == null ? null : OrgUnitService.Get(id.Value);
        }

        private OrgUnitMobileDTO GetHiLevelOrgUnit(OrgUnit orgUnit, OrgUnitMobileDTO _)
        {
            // The parent is exposed only for units at the DivisionGroups level that have a parent.
            // A unit at any other level gets null even if it has a parent.
            return orgUnit.Level != OrgUnitLevel.DivisionGroups || orgUnit.HiLevelOrgUnit == null
                       ? null
                       : orgUnit.HiLevelOrgUnit.ToMobileDTO();
        }
    }
}
