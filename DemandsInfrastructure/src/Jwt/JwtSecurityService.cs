using System.Security.Claims;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Services;
using Microsoft.AspNetCore.Http;
using Solo.Butler;
using Solo.Butler.Options;

namespace Demands.Infrastructure.Jwt;

/// <summary>
/// Reads the caller from the sign-in server's JWT: the roles it carries, the employee whose id
/// (or external id, or domain login) it names, and the client application, told by the route
/// prefix the request came by (public, mobile, tablet, collector).
/// </summary>
public class JwtSecurityService : ISecurityService
{
    private readonly IEmployeeService _employeeService;
    private readonly ButlerRoutesOptions _routes;

    public JwtSecurityService(IEmployeeService employeeService, ButlerOptions butlerOptions)
    {
        _employeeService = employeeService;
        _routes = butlerOptions.Routes ?? new ButlerRoutesOptions();
    }

    /// <summary>The token's roles, each once; a new list the caller may add to.</summary>
    public List<string> GetRoles(ClaimsPrincipal? principal)
    {
        if (principal == null)
        {
            return [];
        }

        return principal.Claims
            .Where(x => x.Type is ButlerClaimTypes.Role or ClaimTypes.Role)
            .Select(x => x.Value)
            .Where(x => !string.IsNullOrWhiteSpace(x))
            .Distinct(StringComparer.Ordinal)
            .ToList();
    }

    /// <summary>By the first segment of the request path; any other route is the main web client.</summary>
    public WellKnownApplication GetClientApplication(HttpContext context)
    {
        var segment = context.Request.Path.Value?.TrimStart('/').Split('/', 2)[0];
        if (string.IsNullOrEmpty(segment))
        {
            return WellKnownApplication.Main;
        }

        if (Is(segment, _routes.Public)) return WellKnownApplication.Api;
        if (Is(segment, _routes.Mobile)) return WellKnownApplication.Mobile;
        if (Is(segment, _routes.Tablet)) return WellKnownApplication.Tablet;
        if (Is(segment, _routes.Collector)) return WellKnownApplication.OrgStructureAPI;
        return WellKnownApplication.Main;
    }

    /// <summary>
    /// The employee of the token's user id (by id, then by external id), else of its login as a
    /// domain login; null for a service account or an unknown user.
    /// </summary>
    public Employee? GetEmployee(ClaimsPrincipal? principal)
    {
        if (principal?.Identity?.IsAuthenticated != true)
        {
            return null;
        }

        var userId = Find(principal, ButlerClaimTypes.UserId, ClaimTypes.NameIdentifier);
        if (!string.IsNullOrWhiteSpace(userId))
        {
            if (Guid.TryParse(userId, out var id) && _employeeService.TryGetEmployee(id, out var byId))
            {
                return byId;
            }

            if (_employeeService.TryGetEmployeeByExternalId(userId, out var byExternalId))
            {
                return byExternalId;
            }
        }

        if (Find(principal, ButlerClaimTypes.ClientId) != null)
        {
            return null;
        }

        var login = Find(principal, ButlerClaimTypes.Name, ClaimTypes.Name);
        return string.IsNullOrWhiteSpace(login) ? null : _employeeService.GetByDomainLogin(login);
    }

    private static string Find(ClaimsPrincipal principal, params string[] types) =>
        principal.Claims.FirstOrDefault(x => types.Contains(x.Type))?.Value;

    private static bool Is(string segment, string route) =>
        !string.IsNullOrWhiteSpace(route) && string.Equals(segment, route.Trim('/'), StringComparison.OrdinalIgnoreCase);
}
