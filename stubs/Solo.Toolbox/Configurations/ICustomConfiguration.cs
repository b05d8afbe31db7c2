// Stands in for Solo.Toolbox (Solo.Toolbox.Configurations), the maker's utility library, which no package registry serves.
namespace Solo.Toolbox.Configurations;

/// <summary>
/// A settings class bound from its own section of the application configuration
/// (see <c>ServiceCollectionExtensions.AddConfiguration</c>).
/// </summary>
public interface ICustomConfiguration
{
}
