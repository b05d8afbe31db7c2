// Stands in for Solo.Toolbox (Solo.Toolbox.Configurations), the maker's utility library, which no package registry serves.
using Microsoft.Extensions.Configuration;

namespace Solo.Toolbox.Configurations;

/// <summary>
/// Binds a settings class from its section: the section named after the class without the
/// "Configuration" (or "Options") suffix, e.g. "Feedback" for FeedbackConfiguration; when no such section
/// exists, the section with the full class name. A class without a section keeps its defaults.
/// </summary>
internal static class CustomConfigurationBinder
{
    public static T Bind<T>(IConfiguration configuration) where T : class, new()
    {
        var result = new T();
        var section = FindSection(configuration, typeof(T));
        section?.Bind(result);
        return result;
    }

    internal static IConfigurationSection FindSection(IConfiguration configuration, Type type)
    {
        if (configuration == null)
            return null;

        foreach (var name in SectionNames(type))
        {
            var section = configuration.GetSection(name);
            if (section.Exists())
                return section;
        }

        return null;
    }

    private static IEnumerable<string> SectionNames(Type type)
    {
        var name = type.Name;
        foreach (var suffix in new[] { "Configuration", "Options" })
        {
            if (name.Length > suffix.Length && name.EndsWith(suffix, StringComparison.Ordinal))
                yield return name[..^suffix.Length];
        }

        yield return name;
    }
}
