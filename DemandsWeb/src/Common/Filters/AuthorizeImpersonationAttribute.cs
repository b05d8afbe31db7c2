/*
 * Marks controllers or actions as requiring the authorization policy named by PolicyName.
 */
using Microsoft.AspNetCore.Authorization;

namespace Demands.Web.Common.Filters
{
    public class AuthorizeImpersonationAttribute : AuthorizeAttribute
    {
        public const string PolicyName = "AuthorizeImpersonation";

        public AuthorizeImpersonationAttribute()
        {
            Policy = PolicyName;
        }
    }
}
