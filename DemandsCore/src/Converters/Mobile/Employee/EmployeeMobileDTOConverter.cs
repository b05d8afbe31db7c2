/*
 * Maps an employee to the compact mobile DTO, letting AutoMapper fill members by name and only
 * computing AvatarUrl through the user service. Both a DTO and a plain Guid convert back by
 * fetching the employee from the employee service. Incoming DTO values are therefore ignored, and
 * the destination object AutoMapper passes in is discarded.
 */
using AutoMapper;
using Demands.Core.Model.Organization;
using Demands.Mobile.DTO.Employee;
using Demands.Services;
using Demands.Services.PostNames;
using System;
using Demands.Services.Extensions;

namespace Demands.Core.Converters.Mobile.Employee
{
    public class EmployeeMobileDTOConverter : AutomapperMobileDTOConverter<Demands.Core.Model.Organization.Employee, EmployeeMobileDTO>
    {
        /// <summary>
        /// Resolved from the service locator on every access rather than cached.
        /// </summary>
        private IEmployeeService EmployeeService => Service<IEmployeeService>.GetInstance();

        public override void Configure(MapperConfigurationExpression config)
        {
            config.CreateMap<Demands.Core.Model.Organization.Employee, EmployeeMobileDTO>()
                .ForMember(x => x.AvatarUrl, x => x.MapFrom((e, _) => UserService.GetAvatarUrlOf(e)));

            config.CreateMap<EmployeeMobileDTO, Demands.Core.Model.Organization.Employee>()
                .ConvertUsing(Convert);

            config.CreateMap<Guid, Demands.Core.Model.Organization.Employee>()
                .ConvertUsing(Convert);
        }

        private Demands.Core.Model.Organization.Employee Convert(Guid id, Demands.Core.Model.Organization.Employee a)
        {
            return EmployeeService.GetEmployee(id);
        }

        private Demands.Core.Model.Organization.Employee Convert(EmployeeMobileDTO dto, Demands.Core.Model.Organization.Employee a)
        {
            return dto == null ? null : EmployeeService.GetEmployee(dto.Id);
        }
    }
}
