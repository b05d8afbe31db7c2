using System.Reflection;
using Demands.Services.Templates;
using Microsoft.Extensions.DependencyInjection;
using PartRegistrations = Demands.Services.Public.Extensions.ServiceCollectionExtensions;

namespace Demands.Services;

/// <summary>
/// Chainable forms of the registrations of document parts from an assembly, for the module of
/// this namespace (they take precedence there over the forms in <c>Demands.Services.Extensions</c>,
/// which return nothing).
/// </summary>
public static class ServicesRegistrationExtensions
{
    public static IServiceCollection AddDocumentTypeFactoriesFrom(this IServiceCollection self, Assembly assembly) =>
        PartRegistrations.AddDocumentTypeFactories(self, assembly);

    public static IServiceCollection AddNoteStickersFactoriesFrom(this IServiceCollection self, Assembly assembly) =>
        PartRegistrations.AddNoteStickersFactories(self, assembly);

    public static IServiceCollection AddDocumentActionsFrom(this IServiceCollection self, Assembly assembly) =>
        PartRegistrations.AddDocumentActions(self, assembly);

    public static IServiceCollection AddDocumentTriggersFrom(this IServiceCollection self, Assembly assembly) =>
        PartRegistrations.AddDocumentTriggers(self, assembly);

    public static IServiceCollection AddDocumentTypeConfigurationsFrom(this IServiceCollection self, Assembly assembly) =>
        PartRegistrations.AddDocumentTypeConfigurations(self, assembly);

    public static IServiceCollection AddDocumentTemplatesFrom(this IServiceCollection self, Assembly assembly) =>
        PartRegistrations.AddDocumentTemplates(self, assembly);

    public static IServiceCollection AddRegistryNumberComponentTypesFrom(this IServiceCollection self, Assembly assembly) =>
        PartRegistrations.AddRegistryNumberComponentTypes(self, assembly);

    /// <summary>Every concrete approval sheet of the assembly, registered as itself (transient).</summary>
    public static IServiceCollection AddApprovementListTemplatesFrom(this IServiceCollection self, Assembly assembly)
    {
        foreach (var type in assembly.GetTypes().Where(x => !x.IsAbstract && typeof(IApprovementListTemplate).IsAssignableFrom(x)))
            self.Add(new ServiceDescriptor(type, type, ServiceLifetime.Transient));
        return self;
    }
}
