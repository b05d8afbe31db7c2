// Stands in for Solo.Butler, the maker's sign-in library, which no package registry serves.
namespace Solo.Butler;

/// <summary>
/// Claims of the tokens the sign-in server issues.
/// </summary>
public static class ButlerClaimTypes
{
    /// <summary>Id of the signed-in user (the account's <c>UserId</c>).</summary>
    public const string UserId = "user_id";

    public const string Name = "name";

    public const string Role = "role";

    /// <summary>Set instead of a user id in a service account's token.</summary>
    public const string ClientId = "client_id";
}
