/*
 * Turns Employee entities into detail view DTOs and looks them back up by id. The post name, full
 * post name, org unit and organization all come from the employee's main appointment, and the
 * avatar URL comes from the user service. The employee and post-name services are fetched from the
 * Service locator each time their properties are read.
 */
using AutoMapper;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Organization;
using Microsoft.Extensions.Logging;
using Demands.Services.Extensions;
using Demands.Services.PostNames;
using Demands.Application.View.DTO;

namespace Demands.Core.Converters.View.Employees
{
    public class EmployeeDetailsViewDTOConverter : AutomapperViewDTOConverter<Employee, EmployeeDetailsViewDTO>
    {
        private static Services.IEmployeeService EmployeeService => Service<Services.IEmployeeService>.GetInstance();
        private static IPostNameService PostNameService => Service<IPostNameService>.GetInstance();

        protected override void ConfigureToDTO(IMappingExpression<Employee, EmployeeDetailsViewDTO> config)
        {
            base.ConfigureToDTO(config);
            // Each member derived from the appointment becomes null when the employee has no main
            // appointment.
            config.ForMember(x => x.PostName, x => x.MapFrom((e, _) => e.MainAppointment != null ? e.MainAppointment.PostName : null))
                .ForMember(x => x.FullPostName, x => x.MapFrom((e, _) => e.MainAppointment != null ? PostNameService.GetFullPostNameWithOrganization(e.MainAppointment, false) : null))
                .ForMember(x => x.OrgUnit, x => x.MapFrom((e, _) => e.MainAppointment?.OrgUnit.ToViewDTO()))
                .ForMember(x => x.Organization, x => x.MapFrom((e, _) => Converters.Organization.ShouldShowOrganization ? e.MainAppointment?.GetOrganization()?.ToViewDTO() : null))
                .ForMember(x => x.AvatarUrl, x => NewMethod(x));
        }

        protected override void ConfigureFromDTO(IMappingExpression<EmployeeDetailsViewDTO, Employee> config) => config.ConvertUsing(Convert);

        /// <summary>
        /// The DTO is cast to EmployeeViewDTO to read its Id. A null DTO yields null. The
        /// destination argument is ignored, so the result is always the instance the service loads,
        /// never an updated copy.
        /// </summary>
        private Employee Convert(EmployeeDetailsViewDTO dto, Employee a) => dto != null ? EmployeeService.GetEmployee(((EmployeeViewDTO)dto).Id) : null;

        private void NewMethod(IMemberConfigurationExpression<Employee, EmployeeDetailsViewDTO, string> x)
        {
            x.MapFrom((e, _) => UserService.GetAvatarUrlOf(e));
        }
    }
}
