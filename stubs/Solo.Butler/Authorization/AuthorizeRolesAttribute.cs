// Stands in for Solo.Butler (Solo.Butler.Authorization), the maker's sign-in library, which no package registry serves.
using Microsoft.AspNetCore.Authorization;

namespace Solo.Butler.Authorization;

/// <summary>
/// Lets in a signed-in user who has any of the roles.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
public class AuthorizeRolesAttribute : AuthorizeAttribute
{
    public AuthorizeRolesAttribute(params string[] roles)
    {
        Roles = string.Join(",", roles);
    }
}
