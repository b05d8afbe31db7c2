/*
 * Turns a request's authenticated claims principal into the application's user context.
 * Authenticate fixes the client application, gathers roles and first tries impersonation: callers
 * whose roles allow it may name another employee by Guid. Otherwise the employee comes from the
 * claims. Privileged accounts with no employee continue without a user; all others must map to an
 * employee or the request fails. CreateUser picks the aggregated and operation profiles, and the
 * result replaces context.User.
 */
using Demands.Application;
using Demands.Common;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Infrastructure;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;
using Demands.Services.Public;
using Demands.Services.Public.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Demands.Web.Common.Security;

public class Authentication(IEmployeeService employeeService, ISecurityService securityService, DemandsConfiguration config, IUserService userService, ILogger<Authentication> logger, IImpersonationProvider impersonationProvider)
{
    private IEmployeeService employeeService = employeeService;
    private ISecurityService securityService = securityService;
    private DemandsConfiguration config = config;
    private IUserService userService = userService;
    private ILogger<Authentication> logger = logger;
    private IImpersonationProvider impersonationProvider = impersonationProvider;

    // ReSharper disable InconsistentNaming
    private const string ImpersonateIdHeaderName = "X-ImpersonateId";
    private const string ImpersonateIdQueryParameterName = "imid";
    private const string ProfileIdHeaderName = "X-ProfileId";
    private const string ProfileIdQueryParameterName = "pid";
    private const string OperationProfileIdHeaderName = "X-OperationProfileId";
    // ReSharper restore InconsistentNaming

    public void Authenticate(HttpContext context)
    {
        WellKnownApplication application = securityService.GetClientApplication(context);
        BussinessTransactionContext.Initialize(application);

        // Claim roles plus the configured default roles; this one list decides both impersonation
        // and the no-employee fallback.
        List<string> roles = GetRoles(context.User);

        if (TryImpersonate(context, application, roles))
        {
            return;
        }

        Employee employee = securityService.GetEmployee(context.User);
        if (employee == null)
        {
            // An unmapped principal whose roles allow impersonation gets a user context with a
            // null user instead of an error.
            if (impersonationProvider.CanImpersonate(roles))
            {
                // Возможно это просто системная учётка, продолжаем без информации о пользователе.
                context.User = userService.InitializeUserContext(null, context, roles, false);
                return;
            }

            // Logs every claim as type:value before rejecting, so the unmapped account's claims
            // show up in the log.
            logger.LogWarning("Unrecognized user, all claims: {@Claims}", new object[] { context.User.Claims.Select(x => x.Type + ":" + x.Value).ToArray() });
            throw new DemandsUnauthorizedException($"Пользователь {context.User?.Identity?.Name} не привязан к сотруднику. Обратитесь к администратору");
        }

        User user = CreateUser(employee, context);
        context.User = userService.InitializeUserContext(user, context, roles, false);
    }

    private bool TryImpersonate(HttpContext context, WellKnownApplication application, IReadOnlyCollection<string> userRoles)
    {
        if (!impersonationProvider.CanImpersonate(userRoles))
        {
            return false;
        }

        // В этом случае проверка наличия пользователя на impersonate важнее, поэтому делаем её после проверки прав пользователя.
        Employee impersonateEmployee = GetImpersonationEmployee(context, application);
        if (impersonateEmployee == null)
        {
            return false;
        }

        // Загружаем пользователя как обычно.
        Employee employee = securityService.GetEmployee(context.User);

        User user = CreateUser(impersonateEmployee, context);
        // Impersonated is true only when the employee from the caller's own claims differs, by the
        // != operator, from the requested one; naming oneself gives an ordinary session.
        bool impersonated = employee != impersonateEmployee;
        context.User = userService.InitializeUserContext(user, context, userRoles, impersonated);

        return true;
    }

    private Employee GetImpersonationEmployee(HttpContext context, WellKnownApplication application)
    {
        Guid impersonateId;

        // The header is checked before the query parameter; a value that parses as a Guid in
        // neither place means no impersonation rather than an error.
        if (Guid.TryParse(context.Request.Headers[ImpersonateIdHeaderName], out impersonateId)
            || Guid.TryParse(context.Request.Query[ImpersonateIdQueryParameterName], out impersonateId))
        {
            Employee employee;

            if (employeeService.TryGetEmployee(impersonateId, out employee))
            {
                return employee;
            }

            // A Guid that is not an employee id is tried as an external id in each standard Guid
            // text format: B braced, N 32 bare digits, D hyphenated, P parenthesized, X hex
            // groups.
            string[] formats = [impersonateId.ToString("B"), impersonateId.ToString("N"), impersonateId.ToString("D"), impersonateId.ToString("P"), impersonateId.ToString("X")];

            foreach (string format in formats)
            {
                if (employeeService.TryGetEmployeeByExternalId(format, out employee))
                {
                    return employee;
                }
            }

            // Указан неверный или не привязанный к сотруднику идентификатор
            throw new TeapotException();
        }

        return null;
    }

    private User CreateUser(Employee employee, HttpContext context)
    {
        AggregatedProfile aggregatedProfile = GetAggregatedProfile(employee, context);

        if (aggregatedProfile == null)
        {
            // The message names the domain login, or the e-mail when the login is empty or
            // whitespace.
            string login = employee.DomainLogin.IsNullOrWhiteSpace() ? employee.Email : employee.DomainLogin;
            throw new ForbiddenException($"Пользователь {login} не имеет назначений или активного профиля.");
        }

        User user = new User(aggregatedProfile);

        // An operation profile requested by header wins. Otherwise non-Api clients use the
        // aggregated profile's main profile, and Api clients get none, leaving the operation
        // profile unset.
        Profile operationProfile = GetOperationProfile(employee, context)
                                   ?? GetDefaultApiOperationProfile(aggregatedProfile, context);
        if (operationProfile != null)
        {
            user.SetOperationProfile(operationProfile);
        }

        return user;
    }

    private Profile GetDefaultApiOperationProfile(AggregatedProfile aggregatedProfile, HttpContext context)
    {
        if (securityService.GetClientApplication(context) != WellKnownApplication.Api)
        {
            return aggregatedProfile.MainProfile;
        }

        return null;
    }

    private AggregatedProfile GetAggregatedProfile(Employee employee, HttpContext context)
    {
        var profiles = Profiles.AggregatedFor(employee);

        AggregatedProfile requestedProfile = null;

        // A profile id from the X-ProfileId header, else the pid query parameter, selects among
        // the employee's aggregated profiles; an unknown id falls through to the default.
        if (Guid.TryParse(context.Request.Headers[ProfileIdHeaderName], out var profileId) ||
            Guid.TryParse(context.Request.Query[ProfileIdQueryParameterName], out profileId))
        {
            requestedProfile = profiles.SingleOrDefault(x => x.Id == profileId);
        }

        // The default is the single aggregated profile whose main profile has type User. None
        // gives null, which CreateUser rejects; more than one makes SingleOrDefault throw.
        return requestedProfile ??
               profiles.SingleOrDefault(x => x.MainProfile.Type == ProfileType.User);
    }

    private Profile GetOperationProfile(Employee employee, HttpContext context)
    {
        Profile operationProfile = null;

        var allProfilesOfManager = Profiles.For(employee);

        // Only the header is read, with no query fallback; the id must belong to one of the
        // employee's own profiles, otherwise null is returned.
        if (Guid.TryParse(context.Request.Headers[OperationProfileIdHeaderName], out Guid operationProfileId))
        {
            operationProfile = allProfilesOfManager.SingleOrDefault(x => x.Id == operationProfileId);
        }

        return operationProfile;
    }

    private List<string> GetRoles(System.Security.Claims.ClaimsPrincipal principal)
    {
        var roles = securityService.GetRoles(principal);
        // Default roles are appended to the list the security service returned, so every caller
        // passing through Authenticate holds them.
        roles.AddRange(config.DefaultRoles);
        return roles;
    }
}
