// Stands in for Solo.Butler (Solo.Butler.Options), the maker's sign-in library, which no package registry serves.
namespace Solo.Butler.Options;

/// <summary>
/// An account of the sign-in server: its login, its password (none: it cannot sign in), its email
/// (for password resets), the user id its tokens carry in the "user_id" claim (none: a registration
/// not yet confirmed, which cannot sign in), and its roles.
/// </summary>
public class ButlerUser
{
    /// <summary>User name; for domain sign-in, the domain account ("DOMAIN\\name"). Compared case-insensitively.</summary>
    public string Login { get; set; }

    public string Password { get; set; }

    public string Email { get; set; }

    public string UserId { get; set; }

    public List<string> Roles { get; set; } = new();
}
