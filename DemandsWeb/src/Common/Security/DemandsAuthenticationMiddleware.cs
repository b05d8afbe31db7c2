/*
 * Runs on each request and decides whether application authentication runs. Unauthenticated
 * requests, the root page, the Negotiate login endpoint and the listed service accounts pass
 * straight through. When UseFakes is off, a principal lacking a user_id claim is replaced by an
 * empty anonymous one. Everything else goes through Authentication.Authenticate, whose exceptions
 * propagate out of Invoke. A resulting DemandsIdentity adds user name and client application to
 * the logging scope.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Demands.Core.Model.Organization;
using Microsoft.AspNetCore.Http;
using Solo.Butler.Options;

namespace Demands.Web.Common.Security
{
    public class DemandsAuthenticationMiddleware
    {
        private RequestDelegate _next;
        private Authentication authentication;
        private ButlerOptions butlerOptions;
        private readonly Microsoft.Extensions.Logging.ILogger _logger;

        public DemandsAuthenticationMiddleware(RequestDelegate next, Authentication auth, Microsoft.Extensions.Logging.ILogger<DemandsAuthenticationMiddleware> logger,  ButlerOptions butlerOptions)
        {
            _next = next;
            authentication = auth;
            this.butlerOptions = butlerOptions;
            this._logger = logger;
        }

        private static readonly string[] SkipAuthenticationServices = { "WELLEVO\\DocContractorsSvc", "WELLEVO\\DemandsService" };

        public async Task Invoke(HttpContext context)
        {
            // Opened before authentication, so this scope carries the incoming identity name, not
            // the resolved user's.
            using var _ = _logger.BeginScope("{IdentityUserName}", context.User.Identity?.Name);

            Services.OrgStructure.OrgStructureOrganization.Initialize();

            if (context.User.Identity.IsAuthenticated)
            {
                if (context.Request.Path.HasValue && context.Request.Path == "/") // Главная страница рендерится без авторизации
                {
                    await _next(context);
                    return;
                }

                if (context.Request.Path.HasValue && context.Request.Path == "/api/v2/user/loginViaNegotiate") // Отдельная авторизация по протоколу Negotiate
                {
                    await _next(context);
                    return;
                }

                // Account names are compared against the fixed list without regard to case.
                if (SkipAuthenticationServices.Contains(context.User.Identity.Name, StringComparer.OrdinalIgnoreCase))
                {
                    await _next(context);
                    return;
                }

                // На dev пока нет работающего Keycloak, поэтому даже с флагом UseFakes приходится обходить авторизацию
                if (!butlerOptions.UseFakes && context.User.FindFirst("user_id") == null)
                {
                    //not authenticated with keycloak
                    context.User = new ClaimsPrincipal(new ClaimsIdentity());
                    // An empty ClaimsIdentity has no authentication type, so downstream code sees
                    // the request as anonymous.
                    await _next(context);
                    return;
                }

                authentication.Authenticate(context);

                if (context.User.Identity is DemandsIdentity identity)
                {
                    // These scopes last until the rest of the pipeline completes, so every
                    // downstream log entry carries them.
                    using var __ = _logger.BeginScope("{UserName}", identity.Name);
                    using var ___ = _logger.BeginScope("{ClientApplication}", identity.ClientApplication);
                    await _next(context);
                    return;
                }

                await _next(context);
                return;
            }

            await _next(context);
        }
    }
}
