using AutoMapper;
using Demands.Core.Model.Organization;
using Demands.DTO.Employee;
using Demands.Services;
using System;

namespace Demands.Core.Converters.PublicApi.Employees
{
	public class EmployeeApiDTOConverter : AutomapperApiDTOConverter<Employee, EmployeeApiDTO>
	{
		IEmployeeService EmployeeService => Service<IEmployeeService>.GetInstance();
		public override void Configure(MapperConfigurationExpression config)
		{
			config.CreateMap<Employee, EmployeeApiDTO>()
						.ForMember(x => x.PostName, x => x.MapFrom((y, _) => y.MainAppointment?.PostName));
			// Only the Id is used, to load the stored employee. A null incoming object
			// yields a null employee.
			config.CreateMap<EmployeeApiDTO, Employee>().ConvertUsing((x, _) => x == null ? null : Convert(x.Id));
			config.CreateMap<Guid, Employee>().ConvertUsing((x, _) => Convert(x));
		}
		Employee Convert(Guid id)
		{
			return EmployeeService.GetEmployee(id);
		}
	}
}
