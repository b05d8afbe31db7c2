/*
 * Replaces the whole Configure step rather than the base hooks and registers three maps. One
 * builds view DTOs with an avatar URL. The other two turn a DTO or a bare Guid into an Employee by
 * loading it from the employee service.
 */
using AutoMapper;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Organization;
using Demands.Services.Extensions;

namespace Demands.Core.Converters.View.Employees
{
    public class EmployeeViewDTOConverter : AutomapperViewDTOConverter<Employee, EmployeeViewDTO>
    {
        private Services.IEmployeeService EmployeeService => Service<Services.IEmployeeService>.GetInstance();

        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<Employee, EmployeeViewDTO>()
                .ForMember(x => x.AvatarUrl, x => x.MapFrom((e, _) => UserService.GetAvatarUrlOf(e)));

            // A null DTO maps to null. Otherwise the loaded entity is returned and any destination
            // object is ignored.
            config.CreateMap<EmployeeViewDTO, Employee>().ConvertUsing(Convert);
            config.CreateMap<System.Guid, Employee>().ConvertUsing(Convert);
        }

        /// <summary>
        /// The id goes straight to the service with no check, so an empty Guid is looked up as is.
        /// </summary>
        private Employee Convert(System.Guid id, Employee a) => EmployeeService.GetEmployee(id);

        private Employee Convert(EmployeeViewDTO dto, Employee a) => dto != null ? EmployeeService.GetEmployee(dto.Id) : null;
    }
}
