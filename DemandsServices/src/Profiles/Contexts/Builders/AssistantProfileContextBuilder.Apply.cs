using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Profiles.Contexts.Builders;

partial class AssistantProfileContextBuilder
{
    /// <summary>
    /// An assistant prepares documents for the assisted post: he creates them and sees what the
    /// post sees, but takes no decisions in its name. He may manage the post's assistants.
    /// </summary>
    public void Apply(Profile profile, ProfileContext context)
    {
        if (profile.Type != ProfileType.Assistant || !profile.IsEnabled)
            return;

        context.Permissions.Add(ProfilePermission.CreateDocument);
        context.ViewDemandScope.Add(profile.Appointment.Id);
        if (profile.Appointment.OrgUnit != null)
            context.ViewDemandScope.Add(profile.Appointment.OrgUnit.GetAccessHolderId());
        context.EditableOrgRelationTypesIds.Add(_orgRelationTypeProvider.AssistantTypeId);
    }
}
