using Demands.Services.Licensing;

namespace Demands.Web.Common.Security;

/// <summary>
/// Either impersonating role lets the caller act as another employee: "Impersonator" fully,
/// "ReadOnlyImpersonator" for reading (what an impersonated request may change is limited by the
/// "AuthorizeImpersonation" policy and the impersonation pipeline). Without a loaded, valid licence
/// nobody may impersonate.
/// </summary>
public class ImpersonationProvider(ILicenseStatus licenseStatus) : IImpersonationProvider
{
    public const string ImpersonatorRole = "Impersonator";
    public const string ReadOnlyImpersonatorRole = "ReadOnlyImpersonator";

    public bool CanImpersonate(IReadOnlyCollection<string> roles) =>
        roles != null && (roles.Contains(ImpersonatorRole) || roles.Contains(ReadOnlyImpersonatorRole))
        && licenseStatus.IsInitialized && licenseStatus.IsValid(null);
}
