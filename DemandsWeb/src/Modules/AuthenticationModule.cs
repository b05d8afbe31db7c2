/*
 * Wires authentication and authorization: the Butler setup from configuration, the user and
 * impersonation services, a security service chosen between a test and a JWT implementation, and
 * one authorization policy that decides who may act through impersonation.
 */
using System.Security.Principal;
using Demands.Common;
using Demands.Infrastructure;
using Demands.Infrastructure.Jwt;
using Demands.Services;
using Demands.Services.Public;
using Demands.Web.Common.Security;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Solo.Butler.Extensions;
using Solo.Butler.Options;

namespace Demands.Web.Modules
{
    public class AuthenticationModule : IModule
    {
        private readonly IConfiguration _configuration;

        public AuthenticationModule(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public void RegisterServices(IServiceCollection services)
        {
            services.AddButler(_configuration);

            services.AddSingleton<Authentication>();
            services.AddSingleton<IUserService, UserService>();
            services.AddTransient<IImpersonationProvider, ImpersonationProvider>();
            
            services.AddSingleton<JwtSecurityService>();
            services.AddSingleton<TestSecurityService>();

            // The factory runs on first resolve and reads ButlerOptions.UseFakes then; since both
            // implementations are singletons of their own, ISecurityService shares the instance of
            // whichever concrete type it picks.
            services.AddSingleton<ISecurityService>(provider =>
                provider.GetRequiredService<ButlerOptions>().UseFakes
                    ? provider.GetRequiredService<TestSecurityService>()
                    : provider.GetRequiredService<JwtSecurityService>());

            services.AddAuthorization(options =>
            {
                options.AddPolicy("AuthorizeImpersonation", policy =>
                {
                    // Succeeds for a fixed service account name compared case-insensitively, or
                    // for a DemandsIdentity that is either not impersonated or carries the
                    // Impersonator role; any other identity, including a missing one, fails.
                    policy.RequireAssertion(handlerContext =>
                    {
                        IIdentity? identity = handlerContext.User.Identity;
                        if (identity != null && identity.Name != null && identity.Name.Equals("EXAMPLEDOMAIN\\svc-account", StringComparison.OrdinalIgnoreCase))
                            return true;

                        if (handlerContext.User.Identity is DemandsIdentity di && (!di.IsImpersonated || di.Roles.Contains("Impersonator")))
                            return true;

                        return false;
                    });
                });

            });
        }
    }
}
