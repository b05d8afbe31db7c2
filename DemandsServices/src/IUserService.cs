using System.Security.Claims;
using Demands.Core.Model;
using Microsoft.AspNetCore.Http;

namespace Demands.Services;

/// <summary>The signed-in user of the current request and what he is allowed to be.</summary>
public interface IUserService
{
    /// <summary>The user with his profiles; null before authentication.</summary>
    User User { get; }

    ICollection<string> Roles { get; }

    /// <summary>The client application of the request.</summary>
    WellKnownApplication? ClientApplication { get; }

    /// <summary>Whether the request is made on behalf of another employee.</summary>
    bool IsImpersonated { get; }

    /// <summary>Sets the user, roles and impersonation state of the request and gives the principal for it.</summary>
    ClaimsPrincipal InitializeUserContext(User user, HttpContext context, IReadOnlyCollection<string> userRoles, bool isImpersonated);
}
