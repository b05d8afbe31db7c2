// Stands in for Solo.Butler (Solo.Butler.Authentication), the maker's sign-in library, which no package registry serves.
namespace Solo.Butler.Authentication;

/// <summary>
/// Tells the sign-in scheme of the server: "Bearer" or "Negotiate".
/// </summary>
public interface IAuthenticationTypeProvider
{
    Task<string> GetAuthenticationTypeAsync(CancellationToken cancellationToken);
}
