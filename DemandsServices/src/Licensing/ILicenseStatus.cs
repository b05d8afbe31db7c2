using Demands.Core.Model.Organization;

namespace Demands.Services.Licensing;

/// <summary>The state of the product licence as last loaded.</summary>
public interface ILicenseStatus
{
    /// <summary>Whether the licence has been loaded at least once.</summary>
    bool IsInitialized { get; }

    /// <summary>Whether the licence is valid and covers the employee.</summary>
    bool IsValid(Employee employee);

    bool IsExpired();

    /// <summary>Loads the licence again.</summary>
    Task RefreshAsync(CancellationToken ct);
}
