/*
 * Security service that returns no roles and no employee for any principal. It takes the client
 * application from the X-ApplicationName request header.
 */
using System.Security.Claims;
using Demands.Core.Model.Organization;
using Demands.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;

namespace Demands.Infrastructure;

public class TestSecurityService : ISecurityService
{
    private readonly IEmployeeService _employeeService;

    public TestSecurityService(IEmployeeService employeeService)
    {
        _employeeService = employeeService;
    }

    public List<string> GetRoles(ClaimsPrincipal? principal) => [];

    public Core.Model.WellKnownApplication GetClientApplication(HttpContext context)
    {
        var header = context.Request.Headers["X-ApplicationName"];
        // A missing header, or a value that is not an enum member name, falls back to Main.
        // Enum.TryParse is case-sensitive here, and it also accepts numeric strings.
        return Enum.TryParse<Core.Model.WellKnownApplication>(header, out var a) 
            ? a
            : Core.Model.WellKnownApplication.Main;
    }
    
    /// <summary>
    /// Every principal, including null, resolves to no employee.
    /// </summary>
    public Employee? GetEmployee(ClaimsPrincipal? principal) => null;
}
