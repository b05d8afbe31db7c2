using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;

namespace Demands.Services.Profiles.Contexts.Builders;

partial class OrgUnitRoleEditorProfileContextBuilder
{
    /// <summary>
    /// An employee made role editor of org units edits their roles: the relation types editable in
    /// each of those units.
    /// </summary>
    public void Apply(Profile profile, ProfileContext context)
    {
        if (profile.Type != ProfileType.Personal || profile.RealEmployee == null)
            return;

        var relations = _orgRelationService.GetRoleEditorRelations(profile.RealEmployee)
            .Where(x => x.OrgUnit is { IsDeleted: false })
            .ToList();
        if (relations.Count == 0)
            return;

        context.Permissions.Add(ProfilePermission.OrgUnitAssignmentEditing);
        context.Permissions.Add(ProfilePermission.SelectOrgUnitTitleAssignments);
        foreach (var relation in relations)
            context.EditableOrgRelationTypesIds.UnionWith(_orgRelationTypeProvider.GetEditableIdsFor(relation.OrgUnit));
    }
}
