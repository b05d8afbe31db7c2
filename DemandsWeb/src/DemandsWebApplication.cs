/*
 * Boots the web host. It sets up Serilog logging, builds the application, registers services
 * through a fixed list of modules, assembles the middleware pipeline and endpoints, and then runs
 * until shutdown. Subclasses add registrations through ConfigureServices, which runs after every
 * module and before Build, and add pipeline steps through Configure, which runs after the
 * endpoints, Hangfire and the connector are set up. After Build, the static Service.GetInstance
 * and Service.GetInstances delegates resolve types from the current request scope, or else from
 * the current job's provider, or else from the root provider. Start-up exceptions are logged as
 * fatal, and they are rethrown only in the Local or Development environments.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using Demands.Application;
using Demands.Common;
using Demands.Core;
using Demands.Core.Converters;
using Demands.Infrastructure;
using Demands.Infrastructure.Language;
using Demands.Infrastructure.Public;
using Demands.Infrastructure.Search;
using Demands.Mobile;
using Demands.Printing;
using Demands.Request;
using Demands.Services;
using Demands.Storage;
using Demands.Storage.EF.InMemory;
using Demands.Storage.EF.PostgreSql;
using Demands.Storage.EF.SqlServer;
using Demands.Tablet;
using Demands.Web.Common;
using Demands.Web.Common.Extensions;
using Demands.Web.Common.Hangfire;
using Demands.Web.Common.Security;
using Demands.Web.Modules;
using Demands.Web.Public;
using Demands.Web.Push;
using Hangfire;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.RateLimiting;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Net.Http.Headers;
using Serilog;
using Solo.Connect;
using Solo.Butler.Endpoints;
using Solo.Butler.Middlewares;
using Swashbuckle.AspNetCore.Swagger;
using Swashbuckle.AspNetCore.SwaggerGen;
using Swashbuckle.AspNetCore.SwaggerUI;
using ILogger = Microsoft.Extensions.Logging.ILogger;
using System.Net.Mail;
using Demands.FacsimileCollector;
using Solo.Butler;
using Demands.Services.Extensions;

namespace Demands.Web;

public abstract class DemandsWebApplication
{
    public void Start(string[] args)
    {
        // store version
        var soloVersion = Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;

        // The logger is created before the try block, so failures during builder setup can still
        // be written as fatal. It writes to the console and to a log file capped at 1 GiB (1024 *
        // 1024 * 1024 bytes), keeping up to 31 files, and holds Microsoft categories at
        // Information.
        Log.Logger = new LoggerConfiguration()
            .MinimumLevel.Override("Microsoft", Serilog.Events.LogEventLevel.Information)
            .Enrich.FromLogContext()
            .WriteTo
            .File("Logs/log.txt", outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}", fileSizeLimitBytes: 1024L * 1024 * 1024, retainedFileCountLimit: 31)
            .WriteTo
            .Console(outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
            .CreateLogger();

        /*
         * By default npg doesn't accept DateTime with a kind unspecified
         * We need to enable this switch to allow us to use it
         */
        AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);

        try
        {
            var builder = WebApplication.CreateBuilder(args);

            if (builder.Environment.IsDevelopment())
            {
                builder.Services.AddCors(options =>
                {
                    options.AddDefaultPolicy(policy =>
                    {
                        // Any scheme or port is accepted as long as the host is localhost. Because
                        // AllowCredentials is set, a local front-end can send cookies.
                        policy.SetIsOriginAllowed(origin => new Uri(origin).Host == "localhost")
                            .AllowAnyMethod()
                            .AllowCredentials()
                            .AllowAnyHeader();
                    });
                });
            }

            builder.Host.UseSerilog((ctx, cfg) =>
            {
                cfg.ReadFrom.Configuration(ctx.Configuration);
                // Successful health probes are dropped so that frequent /health polling does not
                // flood the logs. Health requests with any other status are still logged.
                cfg.Filter.ByExcluding("RequestPath like '/health%' and StatusCode = 200");
                // store version
                cfg.Enrich.WithProperty("ApplicationVersion", soloVersion);
                cfg.Enrich.FromLogContext();
            }, false);

            var config = new DemandsConfiguration();
            // binding to strongly-typed settings throughout the app
            var services = builder.Services;
            // Binding must happen here because SqlServerStorageModule, PostgreSqlStorageModule,
            // InMemoryStorageModule and WebModule take config in their constructors, before the
            // container exists.
            builder.Configuration.Bind(config);

            services.AddConfigurations(builder.Configuration);

            services.AddSwaggerGen(x => x.SchemaFilter<SwaggerCamelCasingPropertiesFilter>());
            services.AddHealthChecks();

            // Kept in a variable because its RateLimitingEnabled flag later decides whether
            // UseRateLimiter is added to the pipeline.
            var rateLimitingModule = new RateLimitingModule(builder.Configuration);
            
            // register modules
            services.AddModules(new WebModule(config, builder.Configuration),
                new PublicApiModule(),
                new ApplicationModule(builder.Configuration),
                new AuthenticationModule(builder.Configuration),
                new FileStorageModule(builder.Configuration),
                new InfrastructureModule(builder.Configuration),
                new NotificationModule(builder.Configuration),
                new OrgStructureModule(),
                rateLimitingModule,
                new TabletModule(),
                new MobileModule(),
                new CollectorModule(),
                new ViewModule(),
                new LanguageModule(),
                new ServicesModule(builder.Configuration),
                new CoreConvertersModule(),
                new StorageModule(),
                new SearchEngineModule(),
                new PrintingModule(),
                new SqlServerStorageModule(config),
                new PostgreSqlStorageModule(config),
                new InMemoryStorageModule(config),
                new ExternalDllModule(builder.Configuration),
                new JobModule(),
                new MdmModule(builder.Configuration),
                new ContractorsModule(builder.Configuration),
                new ConnectorModule(builder.Configuration)
                );

            // Runs after all modules, so registrations made by a subclass are added last.
            ConfigureServices(builder, config);

            // build wep application
            var app = builder.Build();
            
            // These three routes and /health are mapped on the app before any middleware is added.
            app.MapLogout(routePath: "/api/v2/user/logout");
            app.MapButlerRoutes(routePath: "/api/v2/client/routes");
            app.MapAuthenticationType(routePath: "/api/v2/user/getAuthenticationType");
            app.MapHealthChecks("/health");

            // build function to get implementations within web
            Service.GetInstance = type => GetInstance(type, app.Services);
            // Both delegates capture the root provider, so the scope is chosen on each call by
            // GetRootOrScoped, not fixed at start-up.
            Service.GetInstances = type => GetInstances(type, app.Services);

            var logger = app.Services.GetRequiredService<ILogger<DemandsWebApplication>>();
            logger.LogInformation("Starting up, version {version} ...", soloVersion);

            // for mobile devices - so that further forwarding headers are supported
            var forwardedHeadersOptions = new ForwardedHeadersOptions
            {
                ForwardedHeaders = ForwardedHeaders.XForwardedFor | ForwardedHeaders.XForwardedProto,
                ForwardLimit = null
            };

            if (!app.Environment.IsDevelopment())
            {
                // unknown proxies/networks (reverse proxy is in local2lan network)
                forwardedHeadersOptions.KnownNetworks.Clear();
                forwardedHeadersOptions.KnownProxies.Clear();
                forwardedHeadersOptions.KnownNetworks.Add(new Microsoft.AspNetCore.HttpOverrides.IPNetwork(IPAddress.Parse("10.0.0.0"), 8));
                forwardedHeadersOptions.KnownNetworks.Add(new Microsoft.AspNetCore.HttpOverrides.IPNetwork(IPAddress.Parse("172.16.0.0"), 12));
                forwardedHeadersOptions.KnownNetworks.Add(new Microsoft.AspNetCore.HttpOverrides.IPNetwork(IPAddress.Parse("192.168.0.0"), 16));
            }

            // Added first so that later middleware sees the client address and scheme taken from
            // the forwarded headers.
            app.UseForwardedHeaders(forwardedHeadersOptions);

            if (!app.Environment.IsDevelopment())
                app.UseHsts();

            // om apple app store validation
            app.UseWhen(ctx => app.Environment.IsDevelopment() || ctx.Request.Path.StartsWithSegments("/api/v2/testPage"),
                x => x.UseDeveloperExceptionPage());

            // The Swagger UI is served in every environment except Production and lists the five
            // API documents.
            if (!app.Environment.IsProduction())
            {
                app.UseSwagger();
                app.UseSwaggerUI(x =>
                {
                    x.SwaggerEndpoint("/swagger/site/swagger.json", "Demands Site API");
                    x.SwaggerEndpoint("/swagger/public/swagger.json", "Demands Public API");
                    x.SwaggerEndpoint("/swagger/tablet/swagger.json", "Demands Tablet API");
                    x.SwaggerEndpoint("/swagger/org/swagger.json", "Demands Org API");
                    x.SwaggerEndpoint("/swagger/mobile/swagger.json", "Demands Mobile API");
                });
            }

            // These two middlewares run ahead of host validation, request logging, routing and
            // authentication.
            app.UseMiddleware<StartupGateMiddleware>();

            app.UseMiddleware<HeartBeatMiddleware>();

            // Host checking needs both a non-Development environment and EnableCheckingHostHeader,
            // and config is passed to the middleware constructor.
            if (!app.Environment.IsDevelopment() && config.EnableCheckingHostHeader)
                app.UseMiddleware<EnsureHostIsValidMiddleware>(config);

            app.UseMiddleware<RequestLoggingEnrichmentMiddleware>();

            app.UseSerilogRequestLogging(x => x.EnrichDiagnosticContext = SerilogRequestLoggingEnricher.Enrich);

            // Only for authentication version 1 (forms authentication inside SOLO)
            app.UseRouting();
            // The cookie middleware sits after routing and before UseAuthentication.
            app.UseAuthorizationCookie();
            app.UseAuthentication();

            app.UseMiddleware<ErrorResponseMiddleware>();

            // Build lazy-loaded app versions
            var appVersions = AppVersionExtensions.BuildAppVersions(app, logger, soloVersion);
            // The versions are built once here and passed in as the middleware's constructor
            // argument.
            app.UseMiddleware<AppVersionHeaderMiddleware>(new object[] { appVersions });

            // Must come before UseStaticFiles, because it only rewrites a directory request to a
            // default file such as index.html, which UseStaticFiles then serves.
            app.UseDefaultFiles();

            app.UseStaticFiles(new StaticFileOptions
            {
                OnPrepareResponse = x =>
                {
                    // For files under /dev, when IsImpersonator returns false the status becomes
                    // 401 and the body is swapped for Stream.Null with length 0, so the file
                    // content is not sent.
                    if (x.Context.Request.Path.StartsWithSegments("/dev"))
                    {
                        var userService = x.Context.RequestServices.GetRequiredService<IUserService>();
                        if (userService == null || !userService.IsImpersonator())
                        {
                            x.Context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                            x.Context.Response.Body = Stream.Null;
                            x.Context.Response.ContentLength = 0;
                        }
                    }

                    // index.html is sent with no-cache and no-store, so clients fetch it fresh
                    // each time. An Expires value of -1 is not a valid date, so caches treat the
                    // response as already expired.
                    if (x.File.Name == "index.html")
                    {
                        x.Context.Response.Headers.Add(HeaderNames.CacheControl, "no-cache, no-store");
                        x.Context.Response.Headers.Add(HeaderNames.Expires, "-1");
                    }
                }
            });
            
            // Requests answered by the static file middleware stop there and never reach this
            // middleware.
            app.UseMiddleware<DemandsAuthenticationMiddleware>();

            if (rateLimitingModule.RateLimitingEnabled)
            {
                app.UseRateLimiter();
            }

            // CORS is used only in Development, matching the policy registered only there.
            if (app.Environment.IsDevelopment())
                app.UseCors();

            app.UseAuthorization();

            app.UseEndpoints(endpoints =>
            {
                // Broadcaster sends messages to groups on this hub.
                endpoints.MapHub<ServerHub>("/serverHub");

                // used by MVC
                endpoints.MapControllers();
            });


            // hangfire (after app.UseEndpoints!)
            app.UseHangfireDashboard("/hangfire", new DashboardOptions
            {
                Authorization = new[] { app.Services.GetRequiredService<HangfireDashboardAuthorizationFilter>() },
                IgnoreAntiforgeryToken = true
            });

            // The connector is added after the endpoints and the Hangfire dashboard.
            app.UseConnector<DemandsConnector>();

            // The subclass hook runs last, after the whole built-in pipeline.
            Configure(app);

            logger.LogInformation("Application start-up success");

            // Blocks until the host shuts down.
            app.Run();
        }
        catch (Exception ex)
        {
            // The environment variable is read directly because the builder or app may not exist
            // when the failure happens. In any other environment the exception is swallowed once
            // it has been logged.
            Log.Fatal(ex, "Application start-up failed");
            if (Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT") == "Local" ||
                Environment.GetEnvironmentVariable("ASPNETCORE_ENVIRONMENT") == "Development")
                throw;
        }
        finally
        {
            // Runs on every exit path, including normal shutdown, so buffered log events are
            // written out.
            Log.CloseAndFlush();
        }
    }

    /// <summary>
    /// Empty hook for subclasses to add service registrations before the app is built.
    /// </summary>
    protected virtual void ConfigureServices(WebApplicationBuilder builder, DemandsConfiguration config)
    {
    }

    /// <summary>
    /// Empty hook for subclasses to extend the pipeline just before the app runs.
    /// </summary>
    protected virtual void Configure(WebApplication app)
    {
    }

    /// <summary>
    /// Returns null when the type is not registered in the chosen provider.
    /// </summary>
    private static object GetInstance(Type type, IServiceProvider servicesProvider)
    {
        return GetRootOrScoped(servicesProvider).GetService(type);
    }

    /// <summary>
    /// Returns an empty sequence when nothing is registered for the type.
    /// </summary>
    private static IEnumerable<Object> GetInstances(Type type, IServiceProvider servicesProvider)
    {
        return GetRootOrScoped(servicesProvider).GetServices(type);
    }

    /// <summary>
    /// Precedence is the current HTTP request's scope first, then the running job's provider, then
    /// the root provider. Scoped services are therefore shared within one request or job.
    /// </summary>
    private static IServiceProvider GetRootOrScoped(IServiceProvider rootServiceProvider)
    {
        var httpAccessor = rootServiceProvider.GetService<IHttpContextAccessor>();
        var context = httpAccessor?.HttpContext;
        if (context != null)
        {
            return context.RequestServices;
        }

        var jobContextAccessor = rootServiceProvider.GetService<JobContextAccessor>();
        var jobContext = jobContextAccessor?.JobContext;
        if (jobContext != null)
        {
            return jobContext.ServiceProvider;
        }

        return rootServiceProvider;
    }
}
