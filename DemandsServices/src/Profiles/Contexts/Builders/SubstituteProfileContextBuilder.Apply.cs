using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Profiles.Contexts.Builders;

partial class SubstituteProfileContextBuilder
{
    /// <summary>
    /// A substitute acts for the absent holder of the post: the same work and the same view as
    /// the holder's personal profile, but no role editing in his name.
    /// </summary>
    public void Apply(Profile profile, ProfileContext context)
    {
        if (profile.Type != ProfileType.Substitute || !profile.IsEnabled)
            return;

        context.Permissions.UnionWith(new[]
        {
            ProfilePermission.CreateDocument,
            ProfilePermission.MakeRegularInWorkActions,
            ProfilePermission.SetResponsibles
        });
        context.ViewDemandScope.Add(profile.Appointment.Id);
        if (profile.Appointment.OrgUnit != null)
            context.ViewDemandScope.Add(profile.Appointment.OrgUnit.GetAccessHolderId());
    }
}
