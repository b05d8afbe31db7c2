/*
 * Thin IServiceCollection wrappers that register token definition customizers and component
 * definitions for a given assembly by delegating to the matching Add methods.
 */
using System.Reflection;
using Demands.Infrastructure.Public.Extensions;

namespace Demands.Infrastructure.Search.Extensions;

public static class ServiceCollectionExtensions
{
    public static void AddTokenDefinitionCustomizersFrom(this IServiceCollection self, Assembly assembly)
    {
        self.AddTokenDefinitionCustomizers(assembly);
    }

    public static void AddComponentDefinitionsFrom(this IServiceCollection self, Assembly assembly)
    {
        self.AddComponentDefinitions(assembly);
    }
}
