/*
 * Maps org units to API objects, adding a short name and the boss's last name with initials.
 * Incoming API objects or Guids are turned back into units by loading them from the org unit
 * service by Id.
 */
using AutoMapper;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Extensions;
using Demands.DTO.Employee;
using Demands.Services;
using System;

namespace Demands.Core.Converters.PublicApi.Employees
{
	public class OrgUnitApiDTOConverter : AutomapperApiDTOConverter<OrgUnit, OrgUnitApiDTO>
	{
		IOrgUnitService OrgUnitService => Service<IOrgUnitService>.GetInstance();

		public override void Configure(MapperConfigurationExpression config)
		{
			config.CreateMap<OrgUnit, OrgUnitApiDTO>()
						.ForMember(x => x.ShortName, x => x.MapFrom((u, _) => u.ToShortName()))
						.ForMember(x => x.BossName, x => x.MapFrom(GetBossName));
			config.CreateMap<OrgUnitApiDTO, OrgUnit>().ConvertUsing(Convert);
			config.CreateMap<Guid, OrgUnit>().ConvertUsing(Convert);
		}

		/// <summary>
		/// A unit without a boss gets a null boss name.
		/// </summary>
		private string GetBossName(OrgUnit orgUnit, OrgUnitApiDTO a) => orgUnit.Boss?.GetLastNameWithInitials();

		OrgUnit Convert(OrgUnitApiDTO dto, OrgUnit a)
		{
			// A null incoming object gives a null unit. Otherwise only its Id is used.
			return dto == null ? null : OrgUnitService.Get(dto.Id);
		}
		OrgUnit Convert(Guid id, OrgUnit a)
		{
			return OrgUnitService.Get(id);
		}
	}
}
