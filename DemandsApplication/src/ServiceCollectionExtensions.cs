/*
 * Finds implementations in a given assembly by reflection and registers them in the dependency
 * injection container. Each scanning method walks every type in the assembly, keeps those
 * assignable to a contract type and adds descriptors for each match. A match is registered either
 * under both its own type and the contract, or under the contract only. Resolving the contract as
 * an IEnumerable then yields one instance per discovered class, and two methods simply forward the
 * assembly to other extension methods.
 */
using System.Linq;
using System.Reflection;

namespace Demands.Application;

using Application.View;
using Application.View.DTO.DocumentTypeConfigurations;
using Application.View.DTO.Registries;
using Extensions;
using Demands.Mobile.DTO.Documents;
using Microsoft.Extensions.DependencyInjection;

/// <summary>
/// Расширения для <see cref="IServiceCollection"/>
/// </summary>
public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Добавить реализации <see cref="IJobScheduler"/> из сборки
    /// </summary>
    /// <param name="self">Коллекция сервисов</param>
    /// <param name="assembly">Сборка</param>
    public static void AddJobSchedulersFrom(this IServiceCollection self, Assembly assembly)
    {
        self.AddJobSchedulers(assembly);
    }

    /// <summary>
    /// Добавить реализации <see cref="RegistryNumberComponentViewDTO"/> из сборки
    /// </summary>
    /// <param name="self">Коллекция сервисов</param>
    /// <param name="assembly">Сборка</param>
    public static void AddRegistryNumberComponentTypes(this IServiceCollection self, Assembly assembly)
    {
        // Each concrete, non-generic class gets two transient registrations, one as itself and one
        // as the base type, so it can be requested directly or among all components. No filter
        // removes the base type itself, so it is registered too if it is a concrete class.
        var requestContractType = typeof(RegistryNumberComponentViewDTO);
        assembly
            .GetTypes()
            .Where(x => requestContractType.IsAssignableFrom(x))
            .Where(x => !x.IsAbstract)
            .Where(x => x.IsClass)
            .Where(x => !x.IsGenericType)
            .ForEach(x =>
            {
                self.Add(new ServiceDescriptor(x, x, ServiceLifetime.Transient));

                self.Add(new ServiceDescriptor(requestContractType, x, ServiceLifetime.Transient));
            });
    }

    /// <summary>
    /// Добавить реализации <see cref="DocumentMobileDTO"/> из сборки
    /// </summary>
    /// <param name="self">Коллекция сервисов</param>
    /// <param name="assembly">Сборка</param>
    public static void AddDocumentMobileDTOTypes(this IServiceCollection self, Assembly assembly)
    {
        // Unlike the registry component scan, this one excludes DocumentMobileDTO itself, so only
        // derived classes are registered.
        var requestContractType = typeof(DocumentMobileDTO);
        assembly
            .GetTypes()
            .Where(x => requestContractType.IsAssignableFrom(x))
            .Where(x => !x.IsAbstract)
            .Where(x => x.IsClass)
            .Where(x => !x.IsGenericType)
            .Where(x => x != requestContractType)
            .ForEach(x =>
            {
                self.Add(new ServiceDescriptor(x, x, ServiceLifetime.Transient));

                self.Add(new ServiceDescriptor(requestContractType, x, ServiceLifetime.Transient));
            });
    }

    /// <summary>
    /// Добавить реализации <see cref="IDocumentFieldConverterProvider{TValue}"/> из сборки
    /// </summary>
    /// <param name="self">Коллекция сервисов</param>
    /// <param name="assembly">Сборка</param>
    public static void AddDocumentFieldConverterProvidersFrom(this IServiceCollection self, Assembly assembly)
    {
        self.AddDocumentFieldConverterProviders(assembly);
    }

    /// <summary>
    /// Добавить реализации <see cref="IAdaptiveStatusViewProvider"/> из сборки
    /// </summary>
    /// <param name="self">Коллекция сервисов</param>
    /// <param name="assembly">Сборка</param>
    public static void AddAdaptiveStatusProviders(this IServiceCollection self, Assembly assembly)
    {
        // With a scoped lifetime, each scope gets its own instances. The IsClass and IsAbstract
        // filters drop the interface itself and any interfaces derived from it.
        var contractType = typeof(IAdaptiveStatusViewProvider);
        assembly
            .GetTypes()
            .Where(x => contractType.IsAssignableFrom(x))
            .Where(x => !x.IsAbstract && !x.IsGenericType && x.IsClass)
            .ForEach(x =>
            {
                self.Add(new ServiceDescriptor(x, x, ServiceLifetime.Scoped));

                self.Add(new ServiceDescriptor(contractType, x, ServiceLifetime.Scoped));
            });
    }

    /// <summary>
    /// Добавляет конфигурации для каждого класса, реализующего<see cref="BaseDocumentTypeConfigurationViewDTO"/> и <see cref="IDocumentTypeConfigurationControlFactory"/>
    /// </summary>
    /// <param name="self">Коллекция сервисов</param>
    /// <param name="assembly">Сборка</param>
    public static void AddConfigurationViews(this IServiceCollection self, Assembly assembly)
    {
        // The two scans are independent, so their order only sets the order of descriptors in the
        // collection.
        AddConfigurationView(self, assembly);
        AddControlFactory(self, assembly);
    }

    private static void AddControlFactory(IServiceCollection serviceCollection, Assembly assembly)
    {
        // Factories are singletons registered only under the contract type, so they cannot be
        // resolved by their own type. Reflection treats interfaces as abstract, so the contract
        // itself is skipped. Generic types and value types are not filtered here.
        var contractType = typeof(IDocumentTypeConfigurationControlFactory);
        assembly.GetTypes().Where(x => contractType.IsAssignableFrom(x))
            .Where(x => !x.IsAbstract)
            .ForEach(x => { serviceCollection.Add(new ServiceDescriptor(contractType, x, ServiceLifetime.Singleton)); });
    }

    private static void AddConfigurationView(IServiceCollection serviceCollection, Assembly assembly)
    {
        // Configuration views are likewise singletons registered only under the base type. The
        // base class itself is skipped only if it is abstract.
        var contractType = typeof(BaseDocumentTypeConfigurationViewDTO);
        assembly.GetTypes().Where(x => contractType.IsAssignableFrom(x))
            .Where(x => !x.IsAbstract)
            .ForEach(x => { serviceCollection.Add(new ServiceDescriptor(contractType, x, ServiceLifetime.Singleton)); });
    }
}
