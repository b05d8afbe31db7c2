using Demands.Core.Model.Profiles;

namespace Demands.Services.Profiles.Contexts.Builders;

partial class SuccessorProfileContextBuilder
{
    /// <summary>
    /// A successor finishes the work left on a former post: he sees its documents and works on
    /// them, but creates no documents in its name.
    /// </summary>
    public void Apply(Profile profile, ProfileContext context)
    {
        if (profile.Type != ProfileType.Successor || profile.Appointment == null)
            return;

        context.Permissions.UnionWith(new[]
        {
            ProfilePermission.MakeRegularInWorkActions,
            ProfilePermission.SetResponsibles
        });
        context.ViewDemandScope.Add(profile.Appointment.Id);
    }
}
