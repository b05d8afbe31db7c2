// Stands in for Solo.Butler (Solo.Butler.Middlewares), the maker's sign-in library, which no package registry serves.
using Microsoft.AspNetCore.Http;
using Microsoft.Net.Http.Headers;
using Solo.Butler.Options;

namespace Solo.Butler.Middlewares;

/// <summary>
/// Sends the token kept in the sign-in cookie as the bearer token of a request that has no
/// Authorization header, so browser and client sessions signed in by cookie are authenticated.
/// </summary>
internal sealed class AuthorizationCookieMiddleware(RequestDelegate next, ButlerOptions options)
{
    public Task Invoke(HttpContext context)
    {
        if (!context.Request.Headers.ContainsKey(HeaderNames.Authorization)
            && context.Request.Cookies.TryGetValue(options.CookieName, out var token)
            && !string.IsNullOrWhiteSpace(token))
        {
            context.Request.Headers[HeaderNames.Authorization] = $"Bearer {token}";
        }

        return next(context);
    }
}
