/*
 * Builds the principal for a request. It stores the roles and client application on the service,
 * then wraps the user in a DemandsIdentity carrying the same roles, the client application and the
 * impersonation flag. It adds the request's existing claims identity when one is present.
 * Subclasses supply Principal and WindowsIdentity.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using Demands.Core;
using Demands.Core.Model;
using Demands.Web.Common.Security;
using Microsoft.AspNetCore.Http;

namespace Demands.Services 
{
    public abstract class BaseUserService : IUserService
    {
        public abstract IPrincipal Principal { get; }
        public abstract WindowsIdentity WindowsIdentity { get; }
        public virtual User User { get; protected set; }
        public WellKnownApplication? ClientApplication { get; protected set; }
        public virtual bool IsImpersonated { get; protected set; }

        public ClaimsPrincipal InitializeUserContext(User user, HttpContext context, IReadOnlyCollection<string> userRoles, bool isImpersonated)
        {
            // ToList copies the input, and the identity below receives this same list through
            // Roles.
            Roles = userRoles.ToList();

            ClientApplication = BussinessTransactionContext.ClientApplication;
            var principal = new DemandsPrincipal(new DemandsIdentity(user)
            {
                ClientApplication = BussinessTransactionContext.ClientApplication,
                Roles = Roles,
                IsImpersonated = isImpersonated,
            });
            IPrincipal originalPrincipal = context?.User;
            // If the context is null or its identity is not a ClaimsIdentity, the principal holds
            // only the DemandsIdentity.
            if (originalPrincipal?.Identity is ClaimsIdentity currentIdentity) 
            {
                principal.AddIdentity(currentIdentity);
            }
            return principal;
        }

        /// <summary>
        /// Starts as an empty list, so Roles is not null before InitializeUserContext runs.
        /// </summary>
        public ICollection<string> Roles { get; protected set; } = new List<string>();
    }
}
