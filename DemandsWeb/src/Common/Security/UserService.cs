/*
 * Reads the current principal from the HTTP context, or from call-context data under Demands_User
 * when there is none, and extracts the application's User, impersonation flag and Windows identity
 * from it.
 */
using System.Security.Principal;
using Demands.Common;
using Demands.Core.Model;
using Demands.Services;

namespace Demands.Web.Common.Security;

public class UserService : BaseUserService
{
    private const string CallContextUserKey = "Demands_User";

    public override IPrincipal Principal
    {
        get
        {
            if (HttpContextFacade.Current == null)
            {
                return (IPrincipal) CallContext.GetData(CallContextUserKey);
            }

            IPrincipal principal = HttpContextFacade.Current.User;

            return principal;
        }
    }

    public override WindowsIdentity WindowsIdentity
    {
        get
        {
            if (Principal is not DemandsPrincipal principal)
            {
                return null;
            }

            // Null unless the principal is a DemandsPrincipal; SingleOrDefault throws if it
            // carries more than one Windows identity.
            return principal.Identities.OfType<WindowsIdentity>().SingleOrDefault();
        }
    }

    public override User User => (Principal?.Identity as DemandsIdentity)?.User;

    public override bool IsImpersonated => (Principal?.Identity as DemandsIdentity)?.IsImpersonated ?? false;
}
