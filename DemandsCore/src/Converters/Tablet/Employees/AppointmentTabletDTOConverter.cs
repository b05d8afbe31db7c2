/*
 * Registers three AutoMapper maps for appointments. The entity-to-DTO map computes the full post
 * name with the post-name service. The DTO-to-entity and Guid-to-entity maps both load the
 * appointment from the appointment service instead of copying fields. Because it overrides
 * Configure directly, this converter maps in both directions.
 */
using Demands.Tablet.DTO.Employee;
using System;
using AutoMapper;
using Demands.Core.Converters;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.PostNames;

namespace Demands.Core.Converters.Tablet.Employees;

public class AppointmentTabletDTOConverter : AutomapperTabletDTOConverter<Appointment, AppointmentTabletDTO>
{
    private static IAppointmentService AppointmentService => Service<IAppointmentService>.GetInstance();
    private static IPostNameService PostNameService => Service<IPostNameService>.GetInstance();

    public override void Configure(MapperConfigurationExpression config)
    {
        config.CreateMap<Appointment, AppointmentTabletDTO>()
            .ForMember(x => x.FullPostName, x =>
                x.MapFrom((a, _) => PostNameService.GetFullPostNameWithOrganization(a, false)));

        // Only the DTO's Id is read. Any other fields a client sends are ignored in favour of the
        // stored appointment.
        config.CreateMap<AppointmentTabletDTO, Appointment>()
            .ConvertUsing((dto, _) => Convert(dto, _));
        
        config.CreateMap<Guid, Appointment>()
            .ConvertUsing((id, _) => Convert(id, _));
    }

    private Appointment Convert(Guid id, Appointment a)
    {
        return AppointmentService.Get(id);
    }
    
    private Appointment Convert(AppointmentTabletDTO dto, Appointment a)
    {
        // A null DTO maps to null, and the service is not called.
        return dto == null ? null : AppointmentService.Get(dto.Id);
    }
}
