// Stands in for Solo.Connect, the maker's connector library (message exchange between the maker's products), which no package registry serves.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Solo.Connect;

public static class ConnectorApplicationBuilderExtensions
{
    /// <summary>
    /// Starts the connector <typeparamref name="TConnector"/>: checks its setup, creates it, and with
    /// the web transport listens on the web hook path, where the connector service posts packages.
    /// The stand-in has no connector service to talk to: a package posted to the hook is logged and
    /// acknowledged with 202.
    /// </summary>
    public static IApplicationBuilder UseConnector<TConnector>(this IApplicationBuilder app) where TConnector : class
    {
        var services = app.ApplicationServices;
        var options = services.GetRequiredService<ConnectorOptions<TConnector>>();
        if (options.Serializer == ConnectorSerializer.None)
            throw new InvalidOperationException($"{typeof(TConnector).Name} has no package serializer (call UseJsonPackageSerializer)");
        if (options.Transport == ConnectorTransport.None)
            throw new InvalidOperationException($"{typeof(TConnector).Name} has no transport (call UseTestTransport or UseWebTransport)");

        services.GetRequiredService<TConnector>();
        var logger = services.GetRequiredService<ILoggerFactory>().CreateLogger(typeof(TConnector));

        if (options.Transport == ConnectorTransport.Web && !string.IsNullOrWhiteSpace(options.Web.WebHookUrlPath))
        {
            var path = "/" + options.Web.WebHookUrlPath.Trim('/');
            app.Map(path, hook => hook.Run(async context =>
            {
                if (!HttpMethods.IsPost(context.Request.Method))
                {
                    context.Response.StatusCode = StatusCodes.Status405MethodNotAllowed;
                    return;
                }

                using var reader = new StreamReader(context.Request.Body);
                var package = await reader.ReadToEndAsync(context.RequestAborted);
                logger.LogInformation("Connector package received from {Host}: {Length} characters", options.Web.Host, package.Length);
                context.Response.StatusCode = StatusCodes.Status202Accepted;
            }));
        }

        return app;
    }
}
