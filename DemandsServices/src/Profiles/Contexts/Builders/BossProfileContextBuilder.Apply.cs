using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Profiles.Contexts.Builders;

partial class BossProfileContextBuilder
{
    /// <summary>
    /// The boss of an org unit (on his own post or through a substitute) sees the unit and its
    /// sub-units and manages the roles of his unit: assistants, coordinators, substitutions.
    /// </summary>
    public void Apply(Profile profile, ProfileContext context)
    {
        var appointment = profile.Appointment;
        if (profile.Type is not (ProfileType.Personal or ProfileType.Substitute) || appointment is not { IsActive: true })
            return;
        if (appointment.OrgUnit is not { } orgUnit || orgUnit.BossAppointment != appointment)
            return;

        foreach (var unit in orgUnit.GetOrgUnitAndDescendants().Where(x => !x.IsDeleted))
            context.ViewDemandScope.Add(unit.GetAccessHolderId());

        context.Permissions.UnionWith(new[]
        {
            ProfilePermission.CreateAssistant,
            ProfilePermission.CreateCoordinator,
            ProfilePermission.CreateSubstitution,
            ProfilePermission.CreateRoleEditor,
            ProfilePermission.SelectOrgUnitAssignments
        });
        context.EditableOrgRelationTypesIds.Add(_orgRelationTypeProvider.AssistantTypeId);
        context.EditableOrgRelationTypesIds.Add(_orgRelationTypeProvider.CoordinatorTypeId);
        context.EditableOrgRelationTypesIds.Add(OrgRelationTypeProvider.RoleEditorTypeId);
    }
}
