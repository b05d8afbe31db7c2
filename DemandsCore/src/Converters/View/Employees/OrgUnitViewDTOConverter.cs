/*
 * Registers every map for org units in one Configure override. The outward map builds a view DTO
 * with short name, full name including the higher-level unit, boss name, display name and, for
 * departments only, the parent unit. The inward maps accept a DTO, a Guid or a nullable Guid and
 * load the unit from the org unit service. A last map reduces a unit to its Id.
 */
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Extensions;

namespace Demands.Core.Converters.View.Employees
{
    public class OrgUnitViewDTOConverter : AutomapperViewDTOConverter<OrgUnit, OrgUnitViewDTO>
    {
        private Services.IOrgUnitService OrgUnitService => Service<Services.IOrgUnitService>.GetInstance();

        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<OrgUnit, OrgUnitViewDTO>()
                .ForMember(x => x.ShortName, x => x.MapFrom((u, _) => u.ToShortName()))
                .ForMember(x => x.FullName, x => x.MapFrom((u, _) => u.ToFullNameWithHiLevelOrgUnit()))
                .ForMember(x => x.BossName, x => x.MapFrom(GetBossName))
                .ForMember(x => x.Name, x => x.MapFrom((o, _) => o.DisplayName))
                .ForMember(x => x.HiLevelOrgUnit, x => x.MapFrom(GetHiLevelOrgUnit));

            config.CreateMap<OrgUnitViewDTO, OrgUnit>().ConvertUsing(Convert);
            config.CreateMap<System.Guid, OrgUnit>().ConvertUsing(Convert);
            config.CreateMap<System.Guid?, OrgUnit>().ConvertUsing(Convert);
            config.CreateMap<OrgUnit, System.Guid>().ConvertUsing(x => x.Id);
        }

        /// <summary>
        /// A unit whose Type equals the fixed literal shows its Description as the boss name. Any
        /// other unit gives its boss's last name with initials, or null when it has no boss.
        /// </summary>
        private string GetBossName(OrgUnit orgUnit, OrgUnitViewDTO _)
        {
            if (orgUnit.Type == "Директорат")
                return orgUnit.Description;
            return orgUnit.Boss?.GetLastNameWithInitials();
        }

        private OrgUnit Convert(OrgUnitViewDTO dto, OrgUnit a) => dto != null ? OrgUnitService.Get(dto.Id) : null;

        /// <summary>
        /// A non-nullable Guid is passed to the service unchecked. The nullable overload below maps
        /// null to null.
        /// </summary>
        private OrgUnit Convert(System.Guid id, OrgUnit a) => OrgUnitService.Get(id);

        private OrgUnit Convert(System.Guid? id, OrgUnit a) => id != null ? OrgUnitService.Get(id.Value) : null;

        /// <summary>
        /// Only units at Department level with a parent get a HiLevelOrgUnit. A department under
        /// unit X maps to X's view DTO, and every other level maps to null.
        /// </summary>
        private OrgUnitViewDTO GetHiLevelOrgUnit(OrgUnit orgUnit, OrgUnitViewDTO a) => orgUnit.Level == OrgUnitLevel.Department && orgUnit.HiLevelOrgUnit != null
                ? orgUnit.HiLevelOrgUnit.ToViewDTO()
                : null;
    }
}
