// Stands in for Solo.Butler, the maker's sign-in library, which no package registry serves.
using System.Security.Claims;
using System.Text;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Solo.Butler.Options;

namespace Solo.Butler;

/// <summary>
/// Issues and describes the check of the sign-in tokens: JWTs signed with the configured key.
/// </summary>
internal sealed class ButlerTokenIssuer(ButlerOptions options)
{
    private readonly JsonWebTokenHandler _handler = new();

    /// <summary>A token for an account of the server: its user id, login and roles.</summary>
    public string IssueFor(ButlerUser user)
    {
        var claims = new List<Claim>
        {
            new(JwtRegisteredClaimNames.Sub, user.UserId),
            new(ButlerClaimTypes.UserId, user.UserId),
            new(ButlerClaimTypes.Name, user.Login)
        };
        claims.AddRange(user.Roles.Select(x => new Claim(ButlerClaimTypes.Role, x)));
        return Issue(claims);
    }

    /// <summary>A token for the program's service account (no user id).</summary>
    public string IssueForServiceAccount(ButlerServiceAccountCredentials credentials) =>
        Issue(
        [
            new(JwtRegisteredClaimNames.Sub, credentials.ClientId),
            new(ButlerClaimTypes.ClientId, credentials.ClientId),
            new(ButlerClaimTypes.Name, credentials.ClientId)
        ]);

    /// <summary>How a token is checked; without a usable signing key, no token passes.</summary>
    public TokenValidationParameters GetValidationParameters() => new()
    {
        ValidIssuer = options.Issuer,
        ValidAudience = options.Audience,
        IssuerSigningKey = HasKey ? GetKey() : null,
        RequireSignedTokens = true,
        ValidateIssuerSigningKey = true,
        NameClaimType = ButlerClaimTypes.Name,
        RoleClaimType = ButlerClaimTypes.Role,
        ClockSkew = TimeSpan.FromMinutes(1)
    };

    private string Issue(IEnumerable<Claim> claims)
    {
        var now = DateTime.UtcNow;
        return _handler.CreateToken(new SecurityTokenDescriptor
        {
            Issuer = options.Issuer,
            Audience = options.Audience,
            Subject = new ClaimsIdentity(claims),
            IssuedAt = now,
            NotBefore = now,
            Expires = now + options.TokenLifetime,
            SigningCredentials = new SigningCredentials(GetKey(), SecurityAlgorithms.HmacSha256)
        });
    }

    private bool HasKey => !string.IsNullOrEmpty(options.SigningKey) && Encoding.UTF8.GetByteCount(options.SigningKey) >= 32;

    private SymmetricSecurityKey GetKey()
    {
        if (!HasKey)
            throw new InvalidOperationException("Butler:SigningKey must be set to a secret of at least 32 characters");
        return new SymmetricSecurityKey(Encoding.UTF8.GetBytes(options.SigningKey));
    }
}
