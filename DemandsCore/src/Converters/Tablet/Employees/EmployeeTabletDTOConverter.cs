/*
 * Maps employees to tablet DTOs, flattening the main appointment's post name and org unit display
 * name. It maps DTOs or bare Guids back to employees by loading them by id from the employee
 * service.
 */
using System;
using AutoMapper;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Tablet.DTO.Employee;

namespace Demands.Core.Converters.Tablet.Employees;

public class EmployeeTabletDTOConverter : AutomapperTabletDTOConverter<Employee, EmployeeTabletDTO>
{
    private IEmployeeService EmployeeService => Service<IEmployeeService>.GetInstance();
        
    #region Configure

    public override void Configure(MapperConfigurationExpression config)
    {
        // The null-conditional chains give an employee without a main appointment or org unit null
        // fields rather than an exception.
        config.CreateMap<Employee, EmployeeTabletDTO>()
            .ForMember(x => x.MainAppointmentPostName, x => 
                x.MapFrom((y, _) => y.MainAppointment?.PostName))
            .ForMember(x => x.MainAppointmentOrgUnitName, x => 
                x.MapFrom((y, _) => y.MainAppointment?.OrgUnit?.DisplayName));
        
        // A null DTO becomes null. Otherwise only its Id is used to load the stored employee.
        config.CreateMap<EmployeeTabletDTO, Employee>().ConvertUsing((x, _) => x == null ? null : Convert(x.Id));
        config.CreateMap<Guid, Employee>().ConvertUsing((x, _) => Convert(x));
    }

    #endregion Configure

    private Employee Convert(Guid id)
    {
        return EmployeeService.GetEmployee(id);
    }
}
