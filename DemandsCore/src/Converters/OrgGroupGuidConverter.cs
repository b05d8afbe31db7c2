/*
 * Teaches AutoMapper to turn a Guid into an OrgGroup through Organization.ToOrgGroup, and an
 * OrgGroup back into its Id.
 */
using System;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Core.Converters;

public class OrgGroupGuidConverter
	: IAutomapperConfiguration
{
	public void Configure(AutoMapper.MapperConfigurationExpression config)
	{
		config.CreateMap<Guid, OrgGroup>()
			.ConvertUsing(id => Organization.ToOrgGroup(id));

		config.CreateMap<OrgGroup, Guid>()
			.ConvertUsing(g => g.Id);
	}
}
