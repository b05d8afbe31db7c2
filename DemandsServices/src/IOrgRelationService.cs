/*
 * Declares reads and changes of org structure relations: relation types by id, employee links to
 * org units and appointments looked up from either side, relations by type, and adding or removing
 * them one at a time or as one batch. It also declares a check of an employee's right to edit a
 * group.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Services;

/// <summary>Relations between employees, appointments, org units and groups of the org structure.</summary>
public interface IOrgRelationService
{
    OrgRelationType GetType(Guid typeId);

    IEnumerable<EmployeeOrgUnitRelation> GetEmployeeOrgUnitRelations(OrgUnit orgUnit);

    IEnumerable<EmployeeOrgUnitRelation> GetEmployeeOrgUnitRelations(Employee employee);

    IEnumerable<OrgRelation<Employee, Appointment>> GetEmployeeAppointmentRelations(Appointment appointment);

    IEnumerable<OrgRelation<Employee, Appointment>> GetEmployeeAppointmentRelations(Employee employee);

    IEnumerable<IOrgRelation> GetByTypeId(Guid relationTypeId);

    Task UpdateRelations(IEnumerable<IOrgRelation> relationsToAdd, IEnumerable<IOrgRelation> relationsToRemove);

    /// <summary>
    /// Returns whether the relation type was added.
    /// </summary>
    bool TryAddRelationType(OrgRelationType orgRelationType);

    Task AddRelation(IOrgRelation relation);

    Task RemoveRelation(IOrgRelation relation);

    /// <summary>Whether the employee may edit the group.</summary>
    bool IsOrgGroupEditor(Employee employee, OrgGroup orgGroup);
}
