/*
 * Maps an employee to the detailed mobile DTO on top of whatever the base ConfigureToDTO sets up.
 * Post name, full post name, org unit and organization come from the employee's main appointment,
 * and the avatar URL comes from the user service. The reverse direction reloads the employee by
 * the DTO's Id, so values edited in the DTO never reach the entity through this map.
 */
using AutoMapper;
using Demands.Core.Model.Organization;
using Demands.Mobile.DTO.Employee;
using Demands.Services;
using Demands.Services.PostNames;
using Demands.Application.Mobile;
using Demands.Services.Extensions;

namespace Demands.Core.Converters.Mobile.Employee
{
    public class EmployeeDetailsMobileDTOConverter : AutomapperMobileDTOConverter<Demands.Core.Model.Organization.Employee, EmployeeDetailsMobileDTO>
    {
        private static IEmployeeService EmployeeService => Service<IEmployeeService>.GetInstance();

        private static IPostNameService PostNameService => Service<IPostNameService>.GetInstance();

        protected override void ConfigureToDTO(IMappingExpression<Demands.Core.Model.Organization.Employee, EmployeeDetailsMobileDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.PostName, x => x.MapFrom((e, _) => e.MainAppointment?.PostName));
            // Without a main appointment, every appointment-derived member, including this one,
            // comes out null.
            config.ForMember(x => x.FullPostName, x => x.MapFrom((e, _) => e.MainAppointment is null
                ? null
                : PostNameService.GetFullPostNameWithOrganization(e.MainAppointment, false)));
            config.ForMember(x => x.OrgUnit, x => x.MapFrom((e, _) => e.MainAppointment?.OrgUnit.ToMobileDTO()));
            config.ForMember(x => x.Organization, x => x.MapFrom((e, _) => 
            {
                // The organization is withheld whenever the static
                // Organization.ShouldShowOrganization flag is off, even if the appointment has
                // one.
                if (!Organization.ShouldShowOrganization)
                    return null; 

                return e.MainAppointment?.GetOrganization()?.ToMobileDTO();
            }));
            config.ForMember(x => x.AvatarUrl, x => x.MapFrom((e, _) => UserService.GetAvatarUrlOf(e)));
        }

        protected override void ConfigureFromDTO(IMappingExpression<EmployeeDetailsMobileDTO, Demands.Core.Model.Organization.Employee> config)
        {
            config.ConvertUsing(Convert);
        }

        private Demands.Core.Model.Organization.Employee Convert(EmployeeDetailsMobileDTO dto, Demands.Core.Model.Organization.Employee a)
        {
            // A null DTO maps to null rather than triggering a lookup.
            return dto == null ? null : EmployeeService.GetEmployee(dto.Id);
        }
    }
}
