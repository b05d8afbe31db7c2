using System.Net;
using Demands.Mobile;
using Demands.Mobile.Common.Extensions;
using Demands.Mobile.DTO.User;
using Demands.Tablet;
using Demands.Tablet.DTO;
using Demands.Web;
using Demands.Web.Common.Startup;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Web;

/// <summary>
/// The program as its own start builds it (Program.Main -> DemandsWebApplication.Start), with the
/// settings and organisation shipped beside it, hosted in memory. Shared by the tests of a collection.
/// </summary>
public class DemandsApp : WebApplicationFactory<Program>
{
    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseContentRoot(AppContext.BaseDirectory);
        builder.UseEnvironment("Development");
        // The in-memory test server gives requests no remote address; a real connection always has one.
        builder.ConfigureServices(services => services.AddSingleton<IStartupFilter, LoopbackCallerFilter>());
    }

    private class LoopbackCallerFilter : IStartupFilter
    {
        public Action<IApplicationBuilder> Configure(Action<IApplicationBuilder> next) => app =>
        {
            app.Use((context, nextMiddleware) =>
            {
                context.Connection.RemoteIpAddress ??= IPAddress.Loopback;
                return nextMiddleware(context);
            });
            next(app);
        };
    }

    /// <summary>Waits until every start-up task has run (the start-up gate opens).</summary>
    public async Task<DemandsApp> StartedAsync()
    {
        var state = Services.GetRequiredService<StartupTaskStateHolder>();
        using var timeout = new CancellationTokenSource(TimeSpan.FromMinutes(2));
        await state.ObserveBefore(true, timeout.Token);
        return this;
    }

    /// <summary>The mobile client library, signed in as the user (password = login).</summary>
    public async Task<DemandsClientMobileService> Mobile(string login)
    {
        await StartedAsync();
        var mobile = new DemandsClientMobileService(c => c.ConnectToHost(Server.BaseAddress.ToString())
            .SetHttpClient(CreateClient(), new DefaultHttpClientConfigurator()));
        await mobile.Auth.Login(new UserLoginMobileDTO { Login = login, Password = login });
        return mobile;
    }

    /// <summary>The tablet client library, signed in as the user (password = login).</summary>
    public async Task<DemandsClientTabletService> Tablet(string login)
    {
        await StartedAsync();
        var tablet = new DemandsClientTabletService(c => c.ConnectToHost(Server.BaseAddress.ToString()).SetHttpClient(CreateClient()));
        await tablet.Auth.Login(new UserLoginTabletDTO { Login = login, Password = login });
        return tablet;
    }
}

[CollectionDefinition(Name)]
public class DemandsAppCollection : ICollectionFixture<DemandsApp>
{
    public const string Name = "Demands application";
}
