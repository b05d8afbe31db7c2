using System.Reflection;
using Demands.Infrastructure.DataSeeding;
using Demands.Infrastructure.Search.Documents.Components;
using Demands.Infrastructure.Search.Documents.Customization;
using Demands.Services.LanguageUtils.Declensions.DeclensionRules;
using Demands.Storage;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Infrastructure.Public.Extensions;

/// <summary>
/// Registrations of the types an assembly holds, found by scanning its concrete classes.
/// </summary>
public static class ServiceCollectionExtensions
{
    /// <summary>Every token definition customizer, as a singleton <see cref="TokenDefinitionCustomizer"/>.</summary>
    public static IServiceCollection AddTokenDefinitionCustomizers(this IServiceCollection self, Assembly assembly) =>
        self.AddImplementations(assembly, typeof(TokenDefinitionCustomizer), ServiceLifetime.Singleton);

    /// <summary>Every document index component, as a singleton <see cref="IDocumentComponentDefinition"/>.</summary>
    public static IServiceCollection AddComponentDefinitions(this IServiceCollection self, Assembly assembly) =>
        self.AddImplementations(assembly, typeof(IDocumentComponentDefinition), ServiceLifetime.Singleton);

    /// <summary>Every declension correction rule, as a singleton <see cref="DeclensionCorrectionRule"/>.</summary>
    public static IServiceCollection AddDeclensionRules(this IServiceCollection self, Assembly assembly) =>
        self.AddImplementations(assembly, typeof(DeclensionCorrectionRule), ServiceLifetime.Singleton);

    /// <summary>Every document migration patch, as a singleton <see cref="IDocumentMigrationPatch"/>.</summary>
    public static IServiceCollection AddMigrationPatches(this IServiceCollection self, Assembly assembly) =>
        self.AddImplementations(assembly, typeof(IDocumentMigrationPatch), ServiceLifetime.Singleton);

    /// <summary>
    /// Every data seed loader, as a transient <see cref="ISeedLoader{T}"/> of each seeder it loads,
    /// so the seeding tasks get them from their own scope.
    /// </summary>
    public static IServiceCollection AddDataSeeders(this IServiceCollection self, Assembly assembly)
    {
        foreach (var type in GetConcreteTypes(assembly))
        {
            var services = type.GetInterfaces()
                .Where(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(ISeedLoader<>));
            foreach (var service in services)
            {
                self.AddTransient(service, type);
            }
        }

        return self;
    }

    /// <summary>All of the above that the assembly holds.</summary>
    public static IServiceCollection AddInfrastructureServices(this IServiceCollection self, Assembly assembly) =>
        self.AddTokenDefinitionCustomizers(assembly)
            .AddComponentDefinitions(assembly)
            .AddDeclensionRules(assembly)
            .AddMigrationPatches(assembly)
            .AddDataSeeders(assembly);

    private static IServiceCollection AddImplementations(this IServiceCollection self, Assembly assembly, Type service,
        ServiceLifetime lifetime)
    {
        foreach (var type in GetConcreteTypes(assembly).Where(service.IsAssignableFrom))
        {
            self.Add(new ServiceDescriptor(service, type, lifetime));
        }

        return self;
    }

    private static IEnumerable<Type> GetConcreteTypes(Assembly assembly) =>
        assembly.GetTypes().Where(x => x is { IsClass: true, IsAbstract: false, ContainsGenericParameters: false });
}
