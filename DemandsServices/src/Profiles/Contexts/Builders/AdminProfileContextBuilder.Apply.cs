using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;

namespace Demands.Services.Profiles.Contexts.Builders;

partial class AdminProfileContextBuilder
{
    /// <summary>
    /// An administrator (by role) on his own personal profile configures the system, edits every
    /// role in every org unit and every relation type; an impersonator may sign in as others.
    /// </summary>
    public void Apply(Profile profile, ProfileContext context)
    {
        var userService = UserService;
        if (userService?.User == null || profile.Type != ProfileType.Personal || profile.RealEmployee != userService.User.RealEmployee)
            return;

        if (userService.IsImpersonator())
            context.Permissions.Add(ProfilePermission.AuthorizeAsOtherEmployees);

        if (!userService.IsAdmin() && !userService.IsRoleAdmin())
            return;

        context.Permissions.UnionWith(new[]
        {
            ProfilePermission.CreateAssistant,
            ProfilePermission.CreateCoordinator,
            ProfilePermission.CreateRepresentative,
            ProfilePermission.CreateSubstitution,
            ProfilePermission.CreateRoleEditor,
            ProfilePermission.SelectOrgUnitTitleAssignments,
            ProfilePermission.SelectOrgUnitAssignments,
            ProfilePermission.OrgUnitAssignmentEditing,
            ProfilePermission.AdminAssignments
        });
        if (userService.IsAdmin())
            context.Permissions.Add(ProfilePermission.ChangeConfigurations);

        context.EditableOrgRelationTypesIds.UnionWith(_orgRelationTypeProvider.GetAllEditableIds());
    }
}
