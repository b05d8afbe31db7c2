// Stands in for Solo.Butler (Solo.Butler.Authentication), the maker's sign-in library, which no package registry serves.
using Solo.Butler.Options;

namespace Solo.Butler.Authentication;

/// <summary>
/// The scheme from the settings (<see cref="ButlerOptions.AuthenticationType"/>).
/// </summary>
internal sealed class OptionsAuthenticationTypeProvider(ButlerOptions options) : IAuthenticationTypeProvider
{
    public Task<string> GetAuthenticationTypeAsync(CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        return Task.FromResult(options.AuthenticationType);
    }
}
