// Stands in for Solo.Butler (Solo.Butler.Middlewares), the maker's sign-in library, which no package registry serves.
using Microsoft.AspNetCore.Builder;

namespace Solo.Butler.Middlewares;

public static class ButlerApplicationBuilderExtensions
{
    /// <summary>Takes the bearer token from the sign-in cookie when a request carries none; place before UseAuthentication.</summary>
    public static IApplicationBuilder UseAuthorizationCookie(this IApplicationBuilder app) =>
        app.UseMiddleware<AuthorizationCookieMiddleware>();
}
