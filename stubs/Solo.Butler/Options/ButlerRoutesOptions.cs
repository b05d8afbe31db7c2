// Stands in for Solo.Butler (Solo.Butler.Options), the maker's sign-in library, which no package registry serves.
namespace Solo.Butler.Options;

/// <summary>
/// Route segments of the projects the sign-in server serves, as the clients read them from the
/// routes endpoint.
/// </summary>
public class ButlerRoutesOptions
{
    public string Host { get; set; } = "host";

    public string Public { get; set; } = "public";

    public string Mobile { get; set; } = "mobile";

    public string Tablet { get; set; } = "tablet";

    public string Collector { get; set; } = "collector";

    internal IEnumerable<string> All => new[] { Host, Public, Mobile, Tablet, Collector }.Where(x => !string.IsNullOrWhiteSpace(x));
}
