/*
 * Maps appointments to API objects, adding the full post name with its organization. API objects,
 * Guids and nullable Guids are turned back into appointments. Every inward path ends in the Guid
 * overload, which loads the stored appointment by Id, so only the Id of an incoming object
 * matters.
 */
using AutoMapper;
using Demands.Core.Model.Organization;
using Demands.DTO.Employee;
using Demands.Services;
using Demands.Services.PostNames;
using System;

namespace Demands.Core.Converters.PublicApi.Employees
{
	public class AppointmentApiDTOConverter : AutomapperApiDTOConverter<Appointment, AppointmentApiDTO>
	{
		/// <summary>
		/// Looked up again on every access rather than kept.
		/// </summary>
		static IAppointmentService AppointmentService => Service<IAppointmentService>.GetInstance();
		static IPostNameService PostNameService => Service<IPostNameService>.GetInstance();

		public override void Configure(MapperConfigurationExpression config)
		{
			config.CreateMap<Appointment, AppointmentApiDTO>()
					.ForMember(x => x.FullPostName, x => x.MapFrom(a => PostNameService.GetFullPostNameWithOrganization(a, false)))
					.ForMember(x => x.IsMain, x => x.MapFrom(a => a.IsMain));
			config.CreateMap<AppointmentApiDTO, Appointment>().ConvertUsing(Convert);
			config.CreateMap<Guid, Appointment>().ConvertUsing(Convert);
			config.CreateMap<Guid?, Appointment>().ConvertUsing(Convert);
		}
		Appointment Convert(Guid id, Appointment a)
		{
			return AppointmentService.Get(id);
		}
		Appointment Convert(Guid? id, Appointment a)
		{
			// A null Id or a null object gives a null appointment without asking the service.
			return id == null ? null : Convert(id.Value, a);
		}
		Appointment Convert(AppointmentApiDTO dto, Appointment a)
		{
			return dto == null ? null : Convert(dto.Id, a);
		}
	}
}
