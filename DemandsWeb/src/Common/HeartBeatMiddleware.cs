using Microsoft.AspNetCore.Http;

namespace Demands.Web.Common;

/// <summary>
/// Answers the listed paths with an empty 200 and never calls the rest of the pipeline.
/// </summary>
public class HeartBeatMiddleware
{
    private readonly RequestDelegate _next;

    private static readonly HashSet<string> HeartBeatRequestPaths = new()
    {
        "/alive"
    };

    public async Task Invoke(HttpContext context)
    {
        // Path matching is exact and case-sensitive, so "/Alive" or "/alive/" passes through.
        if (HeartBeatRequestPaths.Contains(context.Request.Path))
        {
            // в случае запроса с коротким таймаутом может отвалиться exception вида Too many open connections, и череда последующих exceptions,
            // дополнительные проверки не очень помогают - js фактически закрывает коннект.
            // поэтому ack запроса - ничего не обрабатываем
            return;
        }

        await _next(context);
    }

    public HeartBeatMiddleware(RequestDelegate next)
    {
        _next = next;
    }
}
