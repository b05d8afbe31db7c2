using Demands.Core;
using Demands.Core.Configurations;
using Demands.Core.Model.Organization;

namespace Demands.Services.Extensions;

public static class UserServiceExtensions
{
    public const string AdminRole = "Admin";
    public const string RoleAdminRole = "RoleAdmin";
    public const string ImpersonatorRole = "Impersonator";

    public static bool IsAdmin(this IUserService self) => self.Roles?.Contains(AdminRole) == true;

    /// <summary>Whether the user administers roles (assistants, substitutions ...) of all org units.</summary>
    public static bool IsRoleAdmin(this IUserService self) => self.Roles?.Contains(RoleAdminRole) == true;

    public static bool IsImpersonator(this IUserService self) => self.Roles?.Contains(ImpersonatorRole) == true;

    /// <summary>
    /// Ids under which documents and personal values (tags, read marks, deadlines) are kept for the
    /// user: every profile of his aggregated profile, its appointment and the real employee.
    /// </summary>
    public static List<Guid> GetHolders(this IUserService self) =>
        self.User == null ? new List<Guid>() : self.User.AggregatedProfile.GetHolders().ToList();

    /// <summary>
    /// The photo of the employee as the org-structure service serves it; null without an
    /// employee or without the service's address.
    /// </summary>
    public static string GetAvatarUrlOf(this IUserService self, Employee employee)
    {
        if (employee == null)
            return null;
        var host = Service<OrgStructureConfiguration>.GetInstance()?.ApiHost;
        if (string.IsNullOrWhiteSpace(host))
            return null;
        return $"{host.TrimEnd('/')}/api/people/{employee.Id}/photo";
    }
}
