using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Profiles.Contexts.Builders;

partial class PersonalProfileContextBuilder
{
    /// <summary>
    /// An employee on his own active post creates documents, works on what he is given and hands
    /// work on; he sees the documents of his post and of his own org unit.
    /// </summary>
    public void Apply(Profile profile, ProfileContext context)
    {
        if (profile.Type != ProfileType.Personal || profile.Appointment is not { IsActive: true } appointment)
            return;

        context.Permissions.UnionWith(new[]
        {
            ProfilePermission.CreateDocument,
            ProfilePermission.MakeRegularInWorkActions,
            ProfilePermission.SetResponsibles
        });
        context.ViewDemandScope.Add(appointment.Id);
        if (appointment.OrgUnit != null)
            context.ViewDemandScope.Add(appointment.OrgUnit.GetAccessHolderId());
    }
}
