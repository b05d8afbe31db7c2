using Demands.Web.Common;
using Demands.Web.Common.Extensions;
using Demands.Web.Common.Startup;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.DependencyInjection;
using Solo.Toolbox.Extensions;

namespace Demands.Web.Modules
{
    /// <summary>
    /// The registrations of the web layer: MVC with Newtonsoft JSON and the request model binder, the
    /// SignalR hub protocol, the Swagger documents, and the start-up tasks with their runner and gate state.
    /// </summary>
    public partial class WebModule
    {
        public void RegisterServices(IServiceCollection services)
        {
            services.AddHttpContextAccessor();
            services.Configure<FormOptions>(ConfigureFormOptions);

            // The controllers are found in the program's own assembly (the application part), and so
            // are the precompiled print views: the view services (Razor view engine, temp data) are
            // needed by the printing's HTML template service, which renders them outside any request.
            services.AddControllersWithViews(ConfigureMvc)
                .AddNewtonsoftJson(ConfigureNewtonsoftJson);
            services.AddSingleton<RequestModelBinderProvider>();
            services.ConfigureOptions<ConfigureMvcOptions>();

            services.AddSignalR()
                .AddNewtonsoftJsonProtocol(ConfigureHubProtocol);

            services.AddSwaggerGen(ConfigureSwagger);

            // Start-up: every IStartupTask of this assembly, run in order by the runner; the state
            // holder opens the start-up gate and the job activator once they are done.
            services.AddConfiguration<StartupTaskConfiguration>(_configuration);
            services.AddConfiguration<DatabaseMigrationConfiguration>(_configuration);
            services.AddSingleton<StartupTaskStateHolder>();
            services.AddStartupTasksFrom(typeof(WebModule).Assembly);
            services.AddHostedService<StartupTaskRunner>();
        }
    }
}
