// Stands in for Solo.Butler (Solo.Butler.Middleware.Hosting), the maker's sign-in library, which no package registry serves.
using System.Text.Json;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Solo.Butler.Authentication;
using Solo.Butler.Options;

namespace Solo.Butler.Middleware.Hosting;

/// <summary>
/// The sign-in server, hosted in the program: under <c>butler/{route}/</c>, for every route segment
/// of <see cref="ButlerOptions.Routes"/>, it answers <c>login</c> (POST, JSON {login, password}),
/// <c>loginViaNegotiate</c> (POST, for a caller the server's Negotiate scheme recognises) and
/// <c>getAuthenticationType</c> (GET). A login of a configured account issues a signed token with the
/// account's user id in the "user_id" claim, sets it as the sign-in cookie and returns it as
/// {token}; anything else is refused with 401.
/// </summary>
internal sealed class ButlerHostingMiddleware(
    RequestDelegate next,
    ButlerOptions options,
    ButlerTokenIssuer issuer,
    IAuthenticationTypeProvider authenticationTypeProvider,
    IAuthenticationSchemeProvider schemes,
    ILogger<ButlerHostingMiddleware> logger)
{
    private const string NegotiateScheme = "Negotiate";

    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    public async Task Invoke(HttpContext context)
    {
        var segments = context.Request.Path.Value?.Trim('/').Split('/') ?? [];
        if (segments.Length != 3
            || !segments[0].Equals("butler", StringComparison.OrdinalIgnoreCase)
            || !options.Routes.All.Contains(segments[1], StringComparer.OrdinalIgnoreCase))
        {
            await next(context);
            return;
        }

        var action = segments[2];
        var method = context.Request.Method;
        if (action.Equals("login", StringComparison.OrdinalIgnoreCase) && HttpMethods.IsPost(method))
            await LoginAsync(context);
        else if (action.Equals("loginViaNegotiate", StringComparison.OrdinalIgnoreCase) && HttpMethods.IsPost(method))
            await LoginViaNegotiateAsync(context);
        else if (action.Equals("getAuthenticationType", StringComparison.OrdinalIgnoreCase) && HttpMethods.IsGet(method))
            await context.Response.WriteAsJsonAsync(await authenticationTypeProvider.GetAuthenticationTypeAsync(context.RequestAborted));
        else
            context.Response.StatusCode = StatusCodes.Status404NotFound;
    }

    private async Task LoginAsync(HttpContext context)
    {
        LoginRequest request;
        try
        {
            request = await JsonSerializer.DeserializeAsync<LoginRequest>(context.Request.Body, Json, context.RequestAborted);
        }
        catch (JsonException)
        {
            context.Response.StatusCode = StatusCodes.Status400BadRequest;
            return;
        }

        var user = FindUser(request?.Login);
        // An account without a password is signed in by its login alone.
        if (user == null || (!string.IsNullOrEmpty(user.Password) && user.Password != request.Password))
        {
            logger.LogWarning("Login refused for {Login}", request?.Login);
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return;
        }

        await SignInAsync(context, user);
    }

    private async Task LoginViaNegotiateAsync(HttpContext context)
    {
        string name = null;
        if (await schemes.GetSchemeAsync(NegotiateScheme) != null)
        {
            var result = await context.AuthenticateAsync(NegotiateScheme);
            name = result.Succeeded ? result.Principal?.Identity?.Name : null;
        }

        var user = FindUser(name);
        if (user == null)
        {
            context.Response.Headers.WWWAuthenticate = NegotiateScheme;
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return;
        }

        await SignInAsync(context, user);
    }

    private ButlerUser FindUser(string login) =>
        string.IsNullOrWhiteSpace(login)
            ? null
            : options.Users.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.UserId)
                                                && string.Equals(x.Login, login.Trim(), StringComparison.OrdinalIgnoreCase));

    private async Task SignInAsync(HttpContext context, ButlerUser user)
    {
        var token = issuer.IssueFor(user);
        context.Response.Cookies.Append(options.CookieName, token, new CookieOptions
        {
            HttpOnly = true,
            Secure = context.Request.IsHttps,
            SameSite = SameSiteMode.Lax,
            Path = "/",
            Expires = DateTimeOffset.UtcNow + options.TokenLifetime
        });
        logger.LogInformation("{Login} signed in", user.Login);
        await context.Response.WriteAsJsonAsync(new { token });
    }

    private sealed class LoginRequest
    {
        public string Login { get; set; }

        public string Password { get; set; }
    }
}
