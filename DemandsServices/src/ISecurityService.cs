using System.Security.Claims;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Microsoft.AspNetCore.Http;

namespace Demands.Services;

/// <summary>Reads who is calling from the request: his employee, roles and client application.</summary>
public interface ISecurityService
{
    List<string> GetRoles(ClaimsPrincipal principal);

    WellKnownApplication GetClientApplication(HttpContext context);

    /// <summary>The employee the principal signed in as; null when he is none of them.</summary>
    Employee GetEmployee(ClaimsPrincipal principal);
}
