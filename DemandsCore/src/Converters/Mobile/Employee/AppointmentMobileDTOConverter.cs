/*
 * Registers AutoMapper maps between appointments and their mobile DTO. Going out, members map by
 * name except FullPostName, which the post name service builds from the appointment together with
 * its organization. Coming in, a DTO or a bare Guid is not copied field by field but resolved to
 * the stored appointment by id through the appointment service.
 */
using AutoMapper;
using Demands.Core.Model.Organization;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Employee;
using Demands.Services;
using Demands.Services.PostNames;
using System;

namespace Demands.Core.Converters.Mobile.Employee
{
    public class AppointmentMobileDTOConverter : AutomapperMobileDTOConverter<Appointment, AppointmentMobileDTO>
    {
        private IAppointmentService AppointmentService => Service<IAppointmentService>.GetInstance();
        private static IPostNameService PostNameService => Service<IPostNameService>.GetInstance();

        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<Appointment, AppointmentMobileDTO>()
                .ForMember(x => x.FullPostName, x => x.MapFrom((a, _) => PostNameService.GetFullPostNameWithOrganization(a, false)));

            config.CreateMap<AppointmentMobileDTO, Appointment>().ConvertUsing(Convert);
            config.CreateMap<Guid, Appointment>().ConvertUsing(Convert);
        }

        private Appointment Convert(Guid id, Appointment a)
        {
            return AppointmentService.Get(id);
        }

        /// <summary>
        /// The destination argument is ignored, and a null DTO yields null instead of a lookup.
        /// </summary>
        private Appointment Convert(AppointmentMobileDTO dto, Appointment a)
        {
            return dto == null ? null : AppointmentService.Get(dto.Id);
        }
    }
}
