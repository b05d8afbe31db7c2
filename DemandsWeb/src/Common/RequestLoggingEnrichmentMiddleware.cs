using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Demands.Web.Common;

/// <summary>
/// <see cref="Serilog"/> и <see cref="ILogger"/> не позволяет обогатить логи перед вызовом <see cref="LoggerExtensions.LogError"/>.
/// <br/>Данный Middleware позволяет добавить в <see cref="ILogger"/> Scope, который автоматически обогатит лог.
/// </summary>
public class RequestLoggingEnrichmentMiddleware
{
    private readonly RequestDelegate _next;
    private readonly ILogger _logger;

    public async Task Invoke(HttpContext context)
    {
        // Every log entry written while the request runs gets the caller's IP through this scope.
        using var scope = _logger.BeginScope("{IPAddress}",
            context.Connection.RemoteIpAddress.ToString());

        await _next(context);
    }

    public RequestLoggingEnrichmentMiddleware(
        RequestDelegate next,
        ILogger<RequestLoggingEnrichmentMiddleware> logger)
    {
        _next = next;
        _logger = logger;
    }
}
