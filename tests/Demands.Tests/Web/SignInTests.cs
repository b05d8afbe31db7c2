using System.Net.Http.Json;
using Demands.Mobile;
using Demands.Mobile.Common.Extensions;
using Demands.Mobile.DTO.User;
using Demands.Tablet;
using Demands.Tablet.DTO;
using Newtonsoft.Json.Linq;

namespace Demands.Tests.Web;

[Collection(DemandsAppCollection.Name)]
public class SignInTests(DemandsApp app)
{
    // sidorov, head of the document department in the shipped organisation.
    private static readonly Guid SidorovId = Guid.Parse("0a000000-0000-4000-8000-0000000000cb");

    [Fact]
    public async Task Health_Answers()
    {
        await app.StartedAsync();
        var response = await app.CreateClient().GetAsync("/health");
        Assert.True(response.IsSuccessStatusCode);
    }

    [Fact]
    public async Task SignedInCaller_GetsOwnProfile_FromWebMobileAndTabletApis()
    {
        await app.StartedAsync();

        var web = app.CreateClient();
        var login = await web.PostAsJsonAsync("butler/host/login", new { login = "sidorov", password = "sidorov" });
        Assert.True(login.IsSuccessStatusCode);
        var user = JObject.Parse(await web.GetStringAsync("api/v2/user/Get"));
        Assert.Equal(SidorovId, (Guid)user["employee"]["id"]);

        var mobile = new DemandsClientMobileService(c => c.ConnectToHost(app.Server.BaseAddress.ToString())
            .SetHttpClient(app.CreateClient(), new DefaultHttpClientConfigurator()));
        await mobile.Auth.Login(new UserLoginMobileDTO { Login = "sidorov", Password = "sidorov" });
        var mobileUser = await mobile.Users.Get();
        Assert.Equal(SidorovId, mobileUser.Employee.Id);

        var tablet = new DemandsClientTabletService(c => c.ConnectToHost(app.Server.BaseAddress.ToString())
            .SetHttpClient(app.CreateClient()));
        await tablet.Auth.Login(new UserLoginTabletDTO { Login = "sidorov", Password = "sidorov" });
        var tabletUser = await tablet.Users.Get();
        Assert.Equal(SidorovId, tabletUser.Profile.Appointment.Employee.Id);
    }

    [Fact]
    public async Task UnknownLogin_IsRefused()
    {
        await app.StartedAsync();
        var response = await app.CreateClient().PostAsJsonAsync("butler/host/login", new { login = "nobody", password = "x" });
        Assert.Equal(System.Net.HttpStatusCode.Unauthorized, response.StatusCode);
    }
}
