using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Licensing;
using Demands.Services.Profiles;
using Demands.Tests.Web;
using Demands.Web.Common.Security;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Services;

/// <summary>
/// The program ships without a licence: after the start-up refresh the status is invalid, and
/// what the licence guards (acting as other employees) is refused even to an impersonator.
/// </summary>
[Collection(DemandsAppCollection.Name)]
public class LicenseTests(DemandsApp app)
{
    private static readonly Guid Ivanov = Guid.Parse("0a000000-0000-4000-8000-0000000000c9");

    [Fact]
    public async Task WithoutLicence_StatusIsInvalid_AndImpersonationIsRefused()
    {
        await app.StartedAsync();
        var status = app.Services.GetRequiredService<ILicenseStatus>();
        Assert.False(status.IsValid(null));
        Assert.False(status.IsExpired());

        await ServiceContext.As(app, Ivanov, services =>
        {
            Assert.False(services.GetRequiredService<IImpersonationProvider>().CanImpersonate([ImpersonationProvider.ImpersonatorRole]));
            var profile = services.GetRequiredService<IUserService>().User.Profile;
            var context = ProfileContexts.For(profile);
            Assert.DoesNotContain(ProfilePermission.AuthorizeAsOtherEmployees, context.Permissions);
            // The admin role keeps what it gives apart from the licence.
            Assert.Contains(ProfilePermission.ChangeConfigurations, context.Permissions);
            return Task.FromResult(0);
        }, "Admin", ImpersonationProvider.ImpersonatorRole);
    }
}
