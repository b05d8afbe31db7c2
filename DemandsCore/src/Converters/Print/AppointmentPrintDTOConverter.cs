/*
 * Configures the AutoMapper map from an Appointment to its print DTO, adding two members on top of
 * the base print converter's mapping: the org unit's display name and a full post name built by
 * the post-name service. The service is looked up from the service locator each time the property
 * is read.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Printing.DinkToDPF.DTO;
using Demands.Services.PostNames;

namespace Demands.Core.Converters.Print;

public class AppointmentPrintDTOConverter : AutomapperPrintDTOConverter<Appointment, AppointmentPrintDTO>
{
	private static IPostNameService PostNameService => Service<IPostNameService>.GetInstance();

	protected override void ConfigureToDTO(IMappingExpression<Appointment, AppointmentPrintDTO> config)
	{
		base.ConfigureToDTO(config);
		config.ForMember(x => x.OrgUnitName, x =>
		                                     {
			                                     x.MapFrom((a, _) => a.OrgUnit.DisplayName);
		                                     })
		      .ForMember(x => x.FullPostName, x =>
		                                      {
			                                      // The post name is resolved when each appointment is
			                                      // mapped, with false passed through unchanged to the
			                                      // service.
			                                      x.MapFrom((a, _) => PostNameService.GetFullPostNameWithOrganization(a, false));
		                                      });
	}
}
