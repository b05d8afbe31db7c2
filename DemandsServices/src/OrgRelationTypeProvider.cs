using Demands.Core.Model.Organization;

namespace Demands.Services;

/// <summary>
/// The relation types the workflow knows by id, and which of them a role editor may change in an
/// org unit. The types themselves live in the org structure (seeded at start).
/// </summary>
public class OrgRelationTypeProvider
{
    /// <summary>Employee -> org unit: coordinator (curator) of the unit.</summary>
    public Guid CoordinatorTypeId => OrgRelationType.CoordinatorEmployeeAndOrgUnitId;

    /// <summary>Employee -> appointment: assistant of the appointment holder.</summary>
    public Guid AssistantTypeId => OrgRelationType.AssistantEmployeeAndAppointmentId;

    /// <summary>Employee -> org unit: may edit the roles (relations) of the unit.</summary>
    public static readonly Guid RoleEditorTypeId = new("6a0f2b4e-3c1d-4e8a-9b57-1d2c3e4f5a03");

    /// <summary>Employee -> org unit: represents the unit and sees its documents.</summary>
    public static readonly Guid RepresentativeTypeId = new("6a0f2b4e-3c1d-4e8a-9b57-1d2c3e4f5a04");

    /// <summary>Employee -> appointment: takes over the documents of a former post.</summary>
    public static readonly Guid SuccessorTypeId = new("6a0f2b4e-3c1d-4e8a-9b57-1d2c3e4f5a05");

    private readonly IOrgRelationService _orgRelationService;

    public OrgRelationTypeProvider(IOrgRelationService orgRelationService)
    {
        _orgRelationService = orgRelationService;
    }

    /// <summary>Relation types between employees and org units that are edited per unit (coordinators, role editors, representatives).</summary>
    public IReadOnlyList<Guid> GetOrgUnitRoleTypeIds() => new[] { CoordinatorTypeId, RoleEditorTypeId, RepresentativeTypeId };

    /// <summary>
    /// Types of relations an editor may change in the org unit: the unit roles and every other
    /// employee-to-unit relation type the unit already has.
    /// </summary>
    public List<Guid> GetEditableIdsFor(OrgUnit orgUnit)
    {
        var ids = GetOrgUnitRoleTypeIds().ToList();
        if (orgUnit != null)
        {
            ids.AddRange(_orgRelationService.GetEmployeeOrgUnitRelations(orgUnit)
                .Where(x => x.Type != null)
                .Select(x => x.Type.Id));
        }
        return ids.Distinct().ToList();
    }

    /// <summary>Every type an administrator may edit: the known ones and the unit relation types of the structure.</summary>
    public List<Guid> GetAllEditableIds() => GetOrgUnitRoleTypeIds().Append(AssistantTypeId).Append(SuccessorTypeId).Distinct().ToList();
}
