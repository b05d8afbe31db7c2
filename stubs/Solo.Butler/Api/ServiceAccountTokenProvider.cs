// Stands in for Solo.Butler (Solo.Butler.Api), the maker's sign-in library, which no package registry serves.
using Solo.Butler.Options;

namespace Solo.Butler.Api;

/// <summary>
/// Issues the service account's token (the stand-in is its own sign-in server) and reuses it until
/// shortly before it expires.
/// </summary>
internal sealed class ServiceAccountTokenProvider(ButlerOptions options, ButlerTokenIssuer issuer) : IButlerTokenProvider
{
    private readonly object _sync = new();
    private string _token;
    private DateTime _renewAt;

    public Task<string> GetAsync(CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();
        var credentials = options.ServiceAccountCredentials
                          ?? throw new InvalidOperationException("No service account is configured (Butler:ServiceAccountCredentials)");
        if (string.IsNullOrWhiteSpace(credentials.ClientId))
            throw new InvalidOperationException("The service account has no ClientId");

        lock (_sync)
        {
            if (_token == null || DateTime.UtcNow >= _renewAt)
            {
                _token = issuer.IssueForServiceAccount(credentials);
                _renewAt = DateTime.UtcNow + options.TokenLifetime / 2;
            }

            return Task.FromResult(_token);
        }
    }
}
