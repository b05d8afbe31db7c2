using Demands.Core;
using Demands.Core.Model;

namespace Demands.Services;

/// <summary>
/// Base of services that act for the signed-in user of the current request or job.
/// </summary>
public abstract class BaseService
{
    /// <summary>The user service of the current scope.</summary>
    protected IUserService UserService => Service<IUserService>.GetInstance();

    /// <summary>The signed-in user; null when the scope has none (a background job).</summary>
    protected User User => UserService?.User;
}
