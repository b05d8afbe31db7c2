/*
 * Checks sign-in through each client against the in-process test server. The web login leaves a
 * session for the web API, while the mobile and tablet client services log in over clients that
 * the app creates. The second test registers an address that cannot sign in yet. It then runs a
 * password reset for orlova twice, reading the code the server writes to its log, first to a new
 * password and then back.
 */
using System.Net.Http.Json;
using Demands.Mobile;
using Demands.Mobile.Common.Exceptions;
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
    // orlova, the secretary.
    private static readonly Guid OrlovaId = Guid.Parse("0a000000-0000-4000-8000-0000000000ce");

    [Fact]
    public async Task SignedInCaller_GetsOwnProfile_FromWebMobileAndTabletApis()
    {
        await app.StartedAsync();

        var web = app.CreateClient();
        // The next request carries no credentials, so this login must leave a session on this
        // client.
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
    public async Task Registration_WaitsForConfirmation_AndAResetCodeSetsANewPassword()
    {
        await app.StartedAsync();
        var email = $"{Guid.NewGuid():N}@example.org";
        await Mobile().Auth.Register(new RegisterMobileDTO { Email = email });
        // A login with the just-registered address and no password is refused.
        await Assert.ThrowsAsync<HttpException>(() => Mobile().Auth.Login(new UserLoginMobileDTO { Login = email }));

        // orlova's password is changed and then given back, as other tests sign her in.
        foreach (var (password, old) in new[] { ("orlova-new", "orlova"), ("orlova", "orlova-new") })
        {
            var mobile = Mobile();
            await mobile.Auth.RequestPasswordReset(new RequestPasswordResetMobileDTO { Email = "orlova@example.org" });
            // The code is read right after the request, so the newest matching log line belongs to
            // this pass.
            var reset = new ResetPasswordMobileDTO { UserId = OrlovaId, Token = ResetCodeFromLog(), NewPassword = password };
            // A successful reset returns a token and signs this client in, which the following
            // Users.Get shows.
            Assert.NotNull((await mobile.Auth.ResetPassword(reset)).Token);
            Assert.Equal(OrlovaId, (await mobile.Users.Get()).Employee.Id);
            // Sending the same code again fails, so a reset code works only once.
            await Assert.ThrowsAsync<HttpException>(() => mobile.Auth.ResetPassword(reset));
            await Assert.ThrowsAsync<HttpException>(() => Mobile().Auth.Login(new UserLoginMobileDTO { Login = "orlova", Password = old }));
            await Mobile().Auth.Login(new UserLoginMobileDTO { Login = "orlova", Password = password });
        }
    }

    /// <summary>
    /// Each call makes a new client, so no session from an earlier sign-in carries over.
    /// </summary>
    private DemandsClientMobileService Mobile() =>
        new(c => c.ConnectToHost(app.Server.BaseAddress.ToString()).SetHttpClient(app.CreateClient(), new DefaultHttpClientConfigurator()));

    /// <summary>The last reset code the sign-in server wrote for orlova to the program's log file.</summary>
    private static string ResetCodeFromLog()
    {
        // Picks the most recently written log file. ReadWrite sharing lets it open while the
        // program keeps writing to it.
        var log = new DirectoryInfo("Logs").GetFiles("demands-*.txt").MaxBy(x => x.LastWriteTimeUtc)!;
        using var reader = new StreamReader(new FileStream(log.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        var prefix = $"Password reset code for {OrlovaId}: ";
        var line = reader.ReadToEnd().Split('\n').Last(x => x.Contains(prefix));
        // Splitting on '\n' can leave a trailing '\r'; Trim removes it along with any spaces.
        return line[(line.IndexOf(prefix) + prefix.Length)..].Trim();
    }
}
