using Demands.Core.Model.Organization;
using OrgGroup = Demands.Core.Model.Organization.OrgGroups.OrgGroup;
using Employee = Demands.Core.Model.Organization.Employee;

namespace Demands.Services.OrgStructure;

public partial class OrgRelationService
{
    /// <summary>Stores one relation in the org structure and adds it to the view.</summary>
    public Task AddRelation(IOrgRelation relation)
        => UpdateRelations(new[] { relation }, Array.Empty<IOrgRelation>());

    /// <summary>Removes one relation from the org structure and from the view.</summary>
    public Task RemoveRelation(IOrgRelation relation)
        => UpdateRelations(Array.Empty<IOrgRelation>(), new[] { relation });

    /// <summary>
    /// An employee edits a group when he is linked to it by an employee-to-group relation.
    /// </summary>
    public bool IsOrgGroupEditor(Employee employee, OrgGroup orgGroup)
    {
        if (employee is null || orgGroup is null)
            return false;

        return GetEmployeeOrgGroupRelations(employee).Any(x => x.Dependent?.Id == orgGroup.Id);
    }
}
