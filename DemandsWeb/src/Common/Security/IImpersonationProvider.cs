namespace Demands.Web.Common.Security;

/// <summary>
/// Decides from the caller's roles whether the caller may act as another employee (the
/// X-ImpersonateId header or the imid query value, see <see cref="Authentication"/>).
/// </summary>
public interface IImpersonationProvider
{
    bool CanImpersonate(IReadOnlyCollection<string> roles);
}
