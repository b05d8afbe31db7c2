/*
 * Registers into the dependency injection container types that are found by reflection in an
 * assembly. Most methods forward to the methods of the public ServiceCollectionExtensions class
 * whose names match without the "From" suffix. Approvement list templates are the exception and
 * are registered directly here.
 */
using System.Linq;
using System.Reflection;
using Demands.Services.Public.Extensions;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Services.Extensions
{
    using Templates;

    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// The target is written with its full namespace because this class has the same name. An
        /// unqualified call would resolve to this class instead of the public one.
        /// </summary>
        public static void AddDocumentTypeFactoriesFrom(this IServiceCollection self, Assembly assembly) =>
            Demands.Services.Public.Extensions.ServiceCollectionExtensions.AddDocumentTypeFactories(self, assembly);

        public static void AddNoteStickersFactoriesFrom(this IServiceCollection self, Assembly assembly) =>
            Demands.Services.Public.Extensions.ServiceCollectionExtensions.AddNoteStickersFactories(self, assembly);

        public static void AddDocumentActionsFrom(this IServiceCollection self, Assembly assembly) =>
            Demands.Services.Public.Extensions.ServiceCollectionExtensions.AddDocumentActions(self, assembly);

        public static void AddDocumentTriggersFrom(this IServiceCollection self, Assembly assembly) =>
            Demands.Services.Public.Extensions.ServiceCollectionExtensions.AddDocumentTriggers(self, assembly);

        public static void AddDocumentTypeConfigurationsFrom(this IServiceCollection self, Assembly assembly) =>
            Demands.Services.Public.Extensions.ServiceCollectionExtensions.AddDocumentTypeConfigurations(self, assembly);

        public static void AddDocumentTemplatesFrom(this IServiceCollection self, Assembly assembly) =>
            Demands.Services.Public.Extensions.ServiceCollectionExtensions.AddDocumentTemplates(self, assembly);

        /// <summary>
        /// Each non-abstract type that implements IApprovementListTemplate is registered as
        /// transient under its own concrete type, not under the interface. Consumers must therefore
        /// request the concrete class. Add appends without checking, so calling this twice
        /// registers each type twice.
        /// </summary>
        public static void AddApprovementListTemplatesFrom(this IServiceCollection self, Assembly assembly)
        {
            var contractType = typeof(IApprovementListTemplate);
            // GetTypes throws ReflectionTypeLoadException if any type in the assembly cannot be
            // loaded.
            assembly
                .GetTypes()
                .Where(x => x.GetInterfaces().Contains(contractType))
                .Where(x => !x.IsAbstract)
                .ForEach(x => self.Add(new ServiceDescriptor(x, x, ServiceLifetime.Transient)));
        }

        public static void AddRegistryNumberComponentTypesFrom(this IServiceCollection self, Assembly assembly) =>
            Demands.Services.Public.Extensions.ServiceCollectionExtensions.AddRegistryNumberComponentTypes(self, assembly);

        public static void AddDocumentXmlFactoriesFrom(this IServiceCollection self, Assembly assembly) =>
            Demands.Services.Public.Extensions.ServiceCollectionExtensions.AddDocumentXmlFactories(self, assembly);
    }
}
