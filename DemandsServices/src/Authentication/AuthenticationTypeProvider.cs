/*
 * Holds the authentication type fetched from IAuthenticationTypeProvider in a static field.
 * GetOrDefault returns only what the last RefreshAsync stored, so it returns null until
 * RefreshAsync has completed once.
 */
using Microsoft.Extensions.Logging;
using Solo.Butler.Authentication;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Services.Authentication;

public sealed class AuthenticationTypeProvider
{
    private readonly ILogger<AuthenticationTypeProvider> _logger;
    private readonly IAuthenticationTypeProvider _authenticationProvider;
    /// <summary>
    /// The field is static, so every instance shares it and the most recent refresh by any instance
    /// wins.
    /// </summary>
    private static string _cachedAuthType;

    public AuthenticationTypeProvider(ILogger<AuthenticationTypeProvider> logger, IAuthenticationTypeProvider authenticationProvider)
    {
        _logger = logger;
        _authenticationProvider = authenticationProvider;
    }

    public string GetOrDefault()
    {
        // This only logs; the possibly null value is still returned to the caller.
        if (_cachedAuthType.IsNullOrWhiteSpace())
        {
            _logger.LogError("Не удалось получить тип аутентификации, возможно значение еще не было проинициализировано");
        }

        return _cachedAuthType;
    }
    
    public async Task RefreshAsync(CancellationToken cancellationToken)
    {
        _cachedAuthType = await _authenticationProvider.GetAuthenticationTypeAsync(cancellationToken);
    }
}
