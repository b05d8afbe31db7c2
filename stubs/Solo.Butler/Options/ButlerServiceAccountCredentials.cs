// Stands in for Solo.Butler (Solo.Butler.Options), the maker's sign-in library, which no package registry serves.
namespace Solo.Butler.Options;

/// <summary>
/// The program's own account, whose token is sent to other services of the platform.
/// </summary>
public class ButlerServiceAccountCredentials
{
    public string ClientId { get; set; }
}
