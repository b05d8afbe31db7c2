// Stands in for Solo.Butler (Solo.Butler.Options), the maker's sign-in library, which no package registry serves.
namespace Solo.Butler.Options;

/// <summary>
/// An account of the sign-in server: its login, its password (none: the login alone signs in), the
/// user id its tokens carry in the "user_id" claim, and its roles.
/// </summary>
public class ButlerUser
{
    /// <summary>User name; for domain sign-in, the domain account ("DOMAIN\\name"). Compared case-insensitively.</summary>
    public string Login { get; set; }

    public string Password { get; set; }

    public string UserId { get; set; }

    public List<string> Roles { get; set; } = new();
}
