using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Solo.Toolbox.Extensions;

namespace Demands.Core.Configurations;

public static class ConfigurationExtensions
{
    /// <summary>
    /// Reads a settings class from its section the same way it is registered in the services
    /// (<see cref="ServiceCollectionExtensions.AddConfiguration{T}"/>); a class without a section keeps its defaults.
    /// </summary>
    public static T GetCustomConfig<T>(this IConfiguration self) where T : class, new()
    {
        return new ServiceCollection().AddConfiguration<T>(self).Configuration;
    }
}
