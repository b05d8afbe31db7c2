/*
 * Configures AutoMapper conversions between Appointment and AppointmentViewDTO, and between
 * Appointment and its Guid id in both directions. Going to the DTO, the receiver name, post names
 * and organization are computed through the post name service. Coming back, a DTO or an id is
 * never copied field by field; the appointment is loaded by id through the appointment service.
 * Both services are resolved through Service<T>.GetInstance() on every property access rather than
 * being cached.
 */
using System;
using AutoMapper;
using Demands.Application.View.DTO.Employees;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.PostNames;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.View.Employees
{
    public class AppointmentViewDTOConverter : AutomapperViewDTOConverter<Appointment, AppointmentViewDTO>
    {
        private IAppointmentService AppointmentService => Service<IAppointmentService>.GetInstance();
        private IPostNameService PostNameService => Service<IPostNameService>.GetInstance();

        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<Appointment, AppointmentViewDTO>()
                .ForMember(x => x.ReceiverName, x => x.MapFrom(GetReceiverName))
                .ForMember(x => x.PostName, x => x.MapFrom((a, _) => a.PostName))
                .ForMember(x => x.FullPostName, x => x.MapFrom((a, _) => PostNameService.GetFullPostNameWithOrganization(a, false)))
                .ForMember(x => x.Organization, x => x.MapFrom((Appointment a, AppointmentViewDTO _) => Organization.ShouldShowOrganization ? a.GetOrganization() : null));

            // Only the DTO's Id is used, so other field values on an incoming DTO are not applied
            // to the stored appointment.
            config.CreateMap<AppointmentViewDTO, Appointment>().ConvertUsing(Convert);

            config.CreateMap<Guid, Appointment>().ConvertUsing(Convert);
            // A null Guid? maps to a null appointment instead of a lookup.
            config.CreateMap<Guid?, Appointment>().ConvertUsing(Convert);

            config.CreateMap<Appointment, Guid>().ConvertUsing(x => x.Id);
            // A null appointment gives a null id here.
            config.CreateMap<Appointment, Guid?>().ConvertUsing((x, _) => x?.Id);
        }

        private string GetReceiverName( Appointment self, AppointmentViewDTO a)
        {
            // A boss who is not a top manager is named after the operation org unit's display
            // name; anyone else, top managers included, gets the post name with organization.
            if (!self.IsTopManager() && self.IsBoss())
            {
                return self.OperationOrgUnit.DisplayName;
            }

            return PostNameService.GetPostNameWithOrganization(self);
        }

        private Appointment Convert(Guid id, Appointment a)
        {
            return AppointmentService.Get(id);
        }

        private Appointment Convert(Guid? id, Appointment a)
        {
            if (!id.HasValue)
            {
                return null;
            }

            return AppointmentService.Get(id.Value);
        }

        /// <summary>
        /// A null DTO yields null without calling the service.
        /// </summary>
        private Appointment Convert(AppointmentViewDTO dto, Appointment a)
        {
            if (dto != null)
            {
                return AppointmentService.Get(dto.Id);
            }

            return null;
        }
    }
}
