using Solo.Toolbox.Configurations;

namespace Demands.Services.Public;

/// <summary>Settings of the sections cache.</summary>
public class SectionCacheConfiguration : ICustomConfiguration
{
    /// <summary>Whether a profile with no stored sections gets the default ones.</summary>
    public bool CreateDefaultSections { get; set; } = true;
}
