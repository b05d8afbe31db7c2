// Stands in for Solo.Butler (Solo.Butler.Middleware.Hosting), the maker's sign-in library, which no package registry serves.
using System.Collections.Concurrent;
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
/// <c>getAuthenticationType</c> (GET), <c>Register</c> (POST, JSON {email}), <c>RequestPasswordReset</c>
/// (POST, JSON {email}) and <c>ResetPassword</c> (POST, JSON {userId, token, newPassword}). A login of a
/// configured account with its password issues a signed token with the account's user id in the
/// "user_id" claim, sets it as the sign-in cookie and returns it as {token}; anything else is refused
/// with 401. A registration is kept in memory as an account with no user id and no password, which
/// cannot sign in until it is confirmed (given a user id). A reset request writes a one-time code for
/// the account of that email to the log; a reset with that code sets the new password and signs in.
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

    /// <summary>The pending one-time reset code of each account, by user id.</summary>
    private readonly ConcurrentDictionary<string, string> _resetCodes = new(StringComparer.OrdinalIgnoreCase);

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
        else if (action.Equals("Register", StringComparison.OrdinalIgnoreCase) && HttpMethods.IsPost(method))
            await RegisterAsync(context);
        else if (action.Equals("RequestPasswordReset", StringComparison.OrdinalIgnoreCase) && HttpMethods.IsPost(method))
            await RequestPasswordResetAsync(context);
        else if (action.Equals("ResetPassword", StringComparison.OrdinalIgnoreCase) && HttpMethods.IsPost(method))
            await ResetPasswordAsync(context);
        else
            context.Response.StatusCode = StatusCodes.Status404NotFound;
    }

    private async Task LoginAsync(HttpContext context)
    {
        var request = await ReadAsync<LoginRequest>(context);
        if (request == null)
            return;

        var user = FindUser(x => x.Login, request.Login);
        if (string.IsNullOrEmpty(user?.Password) || user.Password != request.Password)
        {
            logger.LogWarning("Login refused for {Login}", request.Login);
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return;
        }

        await SignInAsync(context, user);
    }

    private async Task RegisterAsync(HttpContext context)
    {
        var request = await ReadAsync<EmailRequest>(context);
        if (request == null)
            return;
        if (string.IsNullOrWhiteSpace(request.Email))
        {
            context.Response.StatusCode = StatusCodes.Status400BadRequest;
            return;
        }

        lock (options.Users)
            options.Users.Add(new ButlerUser { Login = request.Email.Trim(), Email = request.Email.Trim() });
        logger.LogInformation("{Email} registered, waiting for confirmation", request.Email);
    }

    private async Task RequestPasswordResetAsync(HttpContext context)
    {
        var request = await ReadAsync<EmailRequest>(context);
        if (request == null)
            return;

        var user = FindUser(x => x.Email, request.Email);
        if (user == null)
        {
            context.Response.StatusCode = StatusCodes.Status404NotFound;
            return;
        }

        var code = Guid.NewGuid().ToString("N");
        _resetCodes[user.UserId] = code;
        logger.LogInformation("Password reset code for {UserId}: {Code}", user.UserId, code);
    }

    private async Task ResetPasswordAsync(HttpContext context)
    {
        var request = await ReadAsync<ResetPasswordRequest>(context);
        if (request == null)
            return;

        var user = FindUser(x => x.UserId, request.UserId);
        if (user == null || string.IsNullOrEmpty(request.NewPassword)
            || !_resetCodes.TryRemove(KeyValuePair.Create(user.UserId, request.Token)))
        {
            logger.LogWarning("Password reset refused for {UserId}", request.UserId);
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return;
        }

        user.Password = request.NewPassword;
        await SignInAsync(context, user);
    }

    /// <summary>The JSON body as T; null (and 400) when it is not JSON of that shape.</summary>
    private static async Task<T> ReadAsync<T>(HttpContext context) where T : class
    {
        try
        {
            var request = await JsonSerializer.DeserializeAsync<T>(context.Request.Body, Json, context.RequestAborted);
            if (request != null)
                return request;
        }
        catch (JsonException)
        {
        }

        context.Response.StatusCode = StatusCodes.Status400BadRequest;
        return null;
    }

    private async Task LoginViaNegotiateAsync(HttpContext context)
    {
        string name = null;
        if (await schemes.GetSchemeAsync(NegotiateScheme) != null)
        {
            var result = await context.AuthenticateAsync(NegotiateScheme);
            name = result.Succeeded ? result.Principal?.Identity?.Name : null;
        }

        var user = FindUser(x => x.Login, name);
        if (user == null)
        {
            context.Response.Headers.WWWAuthenticate = NegotiateScheme;
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return;
        }

        await SignInAsync(context, user);
    }

    /// <summary>The confirmed account (one with a user id) whose key (login, email or user id) is the value.</summary>
    private ButlerUser FindUser(Func<ButlerUser, string> key, string value)
    {
        if (string.IsNullOrWhiteSpace(value))
            return null;
        lock (options.Users)
            return options.Users.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.UserId)
                                                     && string.Equals(key(x), value.Trim(), StringComparison.OrdinalIgnoreCase));
    }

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

    private sealed class EmailRequest
    {
        public string Email { get; set; }
    }

    private sealed class ResetPasswordRequest
    {
        public string UserId { get; set; }

        public string Token { get; set; }

        public string NewPassword { get; set; }
    }
}
