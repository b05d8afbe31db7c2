// Stands in for Solo.Butler (Solo.Butler.Options), the maker's sign-in library, which no package registry serves.
namespace Solo.Butler.Options;

/// <summary>
/// Sign-in settings, bound from the "Butler" section. Tokens are JWTs signed with
/// <see cref="SigningKey"/> (HMAC-SHA256); without a key no token is issued and none is accepted.
/// </summary>
public class ButlerOptions
{
    public const string SectionName = "Butler";

    /// <summary>
    /// The test mode of the sign-in library, which also skips the licence check. Read by the
    /// program; the stand-in itself signs in the same way either way.
    /// </summary>
    public bool UseFakes { get; set; }

    /// <summary>Secret the tokens are signed and checked with, at least 32 characters.</summary>
    public string SigningKey { get; set; }

    public string Issuer { get; set; } = "butler";

    public string Audience { get; set; } = "demands";

    public TimeSpan TokenLifetime { get; set; } = TimeSpan.FromHours(8);

    /// <summary>Cookie the token is kept in after a login.</summary>
    public string CookieName { get; set; } = "butler_token";

    /// <summary>Sign-in scheme the clients are told to use: "Bearer" (login and password) or "Negotiate".</summary>
    public string AuthenticationType { get; set; } = "Bearer";

    /// <summary>Route segments of the client projects: logins go to <c>butler/{route}/login</c>.</summary>
    public ButlerRoutesOptions Routes { get; set; } = new();

    /// <summary>The accounts that may sign in.</summary>
    public List<ButlerUser> Users { get; set; } = new();

    /// <summary>The program's own account for calls to other services; null when it has none.</summary>
    public ButlerServiceAccountCredentials ServiceAccountCredentials { get; set; }
}
