// Stands in for Solo.Butler (Solo.Butler.Endpoints), the maker's sign-in library, which no package registry serves.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Solo.Butler.Authentication;
using Solo.Butler.Options;

namespace Solo.Butler.Endpoints;

public static class ButlerEndpointRouteBuilderExtensions
{
    /// <summary>Signs out (GET or POST): drops the sign-in cookie.</summary>
    public static IEndpointConventionBuilder MapLogout(this IEndpointRouteBuilder endpoints, string routePath) =>
        endpoints.MapMethods(routePath, [HttpMethods.Get, HttpMethods.Post], (HttpContext context, ButlerOptions options) =>
        {
            context.Response.Cookies.Delete(options.CookieName, new CookieOptions { Path = "/" });
            return Results.Ok();
        });

    /// <summary>The route segments of the client projects (GET), as the tablet and mobile clients read them.</summary>
    public static IEndpointConventionBuilder MapButlerRoutes(this IEndpointRouteBuilder endpoints, string routePath) =>
        endpoints.MapGet(routePath, (ButlerOptions options) => Results.Json(new
        {
            host = options.Routes.Host,
            @public = options.Routes.Public,
            mobile = options.Routes.Mobile,
            tablet = options.Routes.Tablet,
            collector = options.Routes.Collector
        }));

    /// <summary>The sign-in scheme of the server (GET), as a JSON string: "Bearer" or "Negotiate".</summary>
    public static IEndpointConventionBuilder MapAuthenticationType(this IEndpointRouteBuilder endpoints, string routePath) =>
        endpoints.MapGet(routePath, async (IAuthenticationTypeProvider provider, CancellationToken ct) =>
            Results.Json(await provider.GetAuthenticationTypeAsync(ct)));
}
