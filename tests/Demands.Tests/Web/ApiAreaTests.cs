/*
 * Starts the shared in-memory program and reads one endpoint from each API area, signing in
 * through the butler login routes with the password equal to the login. SignedIn waits for the
 * start-up gate, posts the credentials to the chosen route and returns the client, and later calls
 * on that same client are made as that user. The mobile and tablet tests use the client libraries
 * that DemandsApp builds. One test walks every controller's constructor against the container, so
 * an unregistered dependency fails here and not on the route's first call.
 */
using System.Net;
using System.Net.Http.Json;
using Demands.Mobile.Common.Extensions;
using Demands.Mobile.DTO.User;
using Demands.Tablet;
using Demands.Tablet.DTO;
using Demands.Web;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;

namespace Demands.Tests.Web;

/// <summary>
/// One endpoint of each API area of the started program (web, mobile, tablet, public, admin), read
/// through the shipped organisation, and the guards in front of them.
/// </summary>
[Collection(DemandsAppCollection.Name)]
public class ApiAreaTests(DemandsApp app)
{
    /// <summary>
    /// Short name of the root unit in the shipped organisation. Both the web tree and the mobile
    /// stamp are compared with it.
    /// </summary>
    private const string Organisation = "ООО «Пример»";
    /// <summary>
    /// Id of sidorov's employee record. The tablet test picks his entry by it, and the public test
    /// expects it as his profile's real employee.
    /// </summary>
    private static readonly Guid SidorovId = Guid.Parse("0a000000-0000-4000-8000-0000000000cb");
    /// <summary>
    /// Id of sidorov's appointment, expected as the appointment of his single public profile.
    /// </summary>
    private static readonly Guid SidorovAppointmentId = Guid.Parse("0a000000-0000-4000-8000-00000000012f");

    /// <summary>
    /// The route defaults to host. The public test passes "public" to sign in through that area's
    /// login.
    /// </summary>
    private async Task<HttpClient> SignedIn(string login, string route = "host")
    {
        // Waits for every start-up task before any request is sent.
        await app.StartedAsync();
        var client = app.CreateClient();
        var response = await client.PostAsJsonAsync($"butler/{route}/login", new { login, password = login });
        Assert.True(response.IsSuccessStatusCode, $"{login} could not sign in: {response.StatusCode}");
        return client;
    }

    /// <summary>Controllers are not built at the start: a dependency nothing registers shows only when its route is called.</summary>
    [Fact]
    public async Task EveryController_HasItsDependenciesRegistered()
    {
        await app.StartedAsync();
        // IServiceProviderIsService tells whether the container can supply a type without building
        // it, so the check creates no controller or service.
        var isService = app.Services.GetRequiredService<IServiceProviderIsService>();
        // Action descriptors repeat a controller once per action. Distinct leaves one entry per
        // controller type.
        var controllers = app.Services.GetRequiredService<IActionDescriptorCollectionProvider>().ActionDescriptors.Items
            .OfType<ControllerActionDescriptor>().Select(x => x.ControllerTypeInfo.AsType()).Distinct().ToList();
        // Keeps an empty controller list from passing the check: at least one controller must come
        // from the program's own assembly.
        Assert.Contains(controllers, x => x.Assembly == typeof(Program).Assembly);

        // Single() expects exactly one constructor per controller. A parameter with a default
        // value may be missing from the container; every other parameter must be registered. Each
        // gap is reported as Controller(ParameterType).
        var missing = controllers
            .SelectMany(controller => controller.GetConstructors().Single().GetParameters()
                .Where(p => !p.HasDefaultValue && !isService.IsService(p.ParameterType))
                .Select(p => $"{controller.Name}({p.ParameterType.Name})"))
            .ToList();
        Assert.Empty(missing);
    }

    [Fact]
    public async Task Web_OrgTree_StartsAtTheOrganisation_WithItsDirectStaff()
    {
        var web = await SignedIn("sidorov");

        // The tree is read as raw JSON. Each node has a plateRow array whose first entry holds the
        // title, and a children array of nodes.
        var tree = JObject.Parse(await web.GetStringAsync("api/v2/org/GetOrgTree"));

        Assert.Equal(Organisation, (string)tree["plateRow"][0]["title"]);
        var children = tree["children"].Select(x => (string)x["plateRow"][0]["title"]).ToList();
        Assert.Contains("Иванов Иван Иванович", children);
        // Only the surname is known, so it is searched for in all child titles joined together.
        Assert.Contains("Орлова", string.Join(";", children));
    }

    [Fact]
    public async Task Mobile_OrganizationStamp_NamesTheRootUnit()
    {
        await app.StartedAsync();
        var mobile = await app.Mobile("sidorov");

        var stamp = await mobile.OrgStructure.GetOrganizationStamp();

        Assert.Equal(Organisation, stamp.OrganizationShortName);
    }

    [Fact]
    public async Task Tablet_Employees_AreEveryoneAppointed_ByFullName()
    {
        await app.StartedAsync();
        var tablet = await app.Tablet("sidorov");

        var employees = await tablet.OrgStructure.GetEmployees();

        var names = employees.Select(x => $"{x.LastName} {x.FirstName} {x.MiddleName}").ToList();
        // All six appointed employees are listed. The list must already be sorted as the joined
        // full names sort under the current culture.
        Assert.Equal(6, names.Count);
        Assert.Equal(names.OrderBy(x => x, StringComparer.CurrentCulture), names);
        // Single also requires that sidorov appears exactly once.
        Assert.Equal("sidorov@example.org", employees.Single(x => x.Id == SidorovId).Email);
    }

    [Fact]
    public async Task Public_Profiles_AreTheCallersOwn()
    {
        var api = await SignedIn("sidorov", "public");

        var profiles = JArray.Parse(await api.GetStringAsync("public/api/v3/ProfileApiService/GetProfiles"));

        // Fails unless the caller has exactly one profile.
        var profile = Assert.Single(profiles);
        Assert.Equal(SidorovId, (Guid)profile["realEmployee"]["id"]);
        Assert.Equal(SidorovAppointmentId, (Guid)profile["appointment"]["id"]);
    }

    [Fact]
    public async Task Admin_TimeZone_AnswersAdmins_AndRefusesOthers()
    {
        var admin = await SignedIn("ivanov");
        var zone = await admin.GetStringAsync("api/v2/admin/GetTimeZone");
        // GetStringAsync throws on a non-success status, so reaching this line shows ivanov is let
        // in.
        Assert.StartsWith(TimeZoneInfo.Local.Id, zone);

        var plain = await SignedIn("sidorov");
        // sidorov is signed in, so the refusal is 403 rather than 401.
        Assert.Equal(HttpStatusCode.Forbidden, (await plain.GetAsync("api/v2/admin/GetTimeZone")).StatusCode);
    }
}
