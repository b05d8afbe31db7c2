// Stands in for Solo.Butler (Solo.Butler.Api), the maker's sign-in library, which no package registry serves.
namespace Solo.Butler.Api;

/// <summary>
/// Hands out the service account's bearer token.
/// </summary>
public interface IButlerTokenProvider
{
    Task<string> GetAsync(CancellationToken ct = default);
}
