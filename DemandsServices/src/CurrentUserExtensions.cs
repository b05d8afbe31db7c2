using Demands.Core.Model.Organization;

namespace Demands.Services;

public static class CurrentUserExtensions
{
    /// <summary>The person actually signed in (the same for every profile he works under).</summary>
    public static Employee GetCurrentRealEmployee(this IUserService self) =>
        self.User?.RealEmployee ?? throw new UnauthorizedAccessException("Пользователь не определён");
}
