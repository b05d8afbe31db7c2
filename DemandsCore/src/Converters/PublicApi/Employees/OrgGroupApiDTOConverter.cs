/*
 * Maps org groups to API objects by matching members. Inward, only the Id is used, and ToOrgGroup
 * turns it into a group.
 */
using AutoMapper;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.DTO.Employee;

namespace Demands.Core.Converters.PublicApi.Employees
{
	public class OrgGroupApiDTOConverter : AutomapperApiDTOConverter<OrgGroup, OrgGroupApiDTO>
	{
		public override void Configure(MapperConfigurationExpression config)
		{
			config.CreateMap<OrgGroup, OrgGroupApiDTO>();
			config.CreateMap<OrgGroupApiDTO, OrgGroup>().ConvertUsing(dto => dto.Id.ToOrgGroup());
		}
	}
}
