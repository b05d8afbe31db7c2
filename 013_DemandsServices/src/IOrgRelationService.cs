using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Services;

/// <summary>Relations between employees, appointments, org units and groups of the org structure.</summary>
public interface IOrgRelationService
{
    OrgRelationType GetType(Guid typeId);

    IEnumerable<EmployeeOrgUnitRelation> GetEmployeeOrgUnitRelations(OrgUnit orgUnit);

    IEnumerable<EmployeeOrgUnitRelation> GetEmployeeOrgUnitRelations(Employee employee);

    IEnumerable<OrgRelation<Employee, OrgGroup>> GetEmployeeOrgGroupRelations(Employee employee);

    IEnumerable<OrgRelation<Employee, Appointment>> GetEmployeeAppointmentRelations(Appointment appointment);

    IEnumerable<OrgRelation<Employee, Appointment>> GetEmployeeAppointmentRelations(Employee employee);

    IEnumerable<OrgRelation<Employee, Employee>> GetPrincipalEmployeesRelations(Employee dependentEmployee);

    IEnumerable<OrgRelation<Employee, Employee>> GetDependentEmployeesRelations(Employee principalEmployee);

    IEnumerable<OrgRelation<Appointment, Appointment>> GetPrincipalAppointmentsRelations(Appointment dependentAppointment);

    IEnumerable<OrgRelation<Appointment, Appointment>> GetDependentAppointmentsRelations(Appointment principalAppointment);

    IEnumerable<OrgRelation<OrgUnit, OrgUnit>> GetPrincipalOrgUnitsRelations(OrgUnit dependentOrgUnit);

    IEnumerable<OrgRelation<OrgUnit, OrgUnit>> GetDependentOrgUnitsRelations(OrgUnit principalOrgUnit);

    IEnumerable<OrgRelation<Appointment, OrgUnit>> GetAppointmentOrgUnitRelations(OrgUnit orgUnit);

    IEnumerable<OrgRelation<Appointment, OrgUnit>> GetAppointmentOrgUnitRelations(Appointment appointment);

    IEnumerable<IOrgRelation> GetByTypeId(Guid relationTypeId);

    Task UpdateRelations(IEnumerable<IOrgRelation> relationsToAdd, IEnumerable<IOrgRelation> relationsToRemove);

    bool TryAddRelationType(OrgRelationType orgRelationType);

    Task AddRelation(IOrgRelation relation);

    Task RemoveRelation(IOrgRelation relation);

    /// <summary>Whether the employee may edit the group.</summary>
    bool IsOrgGroupEditor(Employee employee, OrgGroup orgGroup);
}
