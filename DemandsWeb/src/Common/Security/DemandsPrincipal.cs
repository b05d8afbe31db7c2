/*
 * Passes the identity's roles to GenericPrincipal so standard IsInRole checks see them.
 */
using System.Security.Principal;

namespace Demands.Web.Common.Security;

public class DemandsPrincipal : GenericPrincipal
{
    public DemandsPrincipal(DemandsIdentity identity) : base(identity, identity.Roles.Select(x => x.ToString()).ToArray())
    {
    }
}
