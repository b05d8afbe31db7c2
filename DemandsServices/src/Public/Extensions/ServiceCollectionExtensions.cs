/*
 * Registers plug-in classes found in an assembly with the dependency injection container.
 * GetImplementations picks the classes for one contract. AddImplementations registers each class
 * as itself and also as the contract, with the contract resolved through the class registration.
 * AddSelf registers each class as itself only. The factories, configurations and number component
 * types are singletons; actions, triggers and template parts are transient.
 */
using System.Reflection;
using Demands.Core.CommandPattern;
using Demands.Core.Model;
using Demands.Services.Registries;
using Demands.Services.Templates;
using Demands.Services.Types.Factories;
using Demands.Services.Xml;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Services.Public.Extensions;

/// <summary>Registers the document parts a plug-in assembly brings: every concrete class of a contract.</summary>
public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddDocumentTypeFactories(this IServiceCollection self, Assembly assembly) =>
        self.AddImplementations(assembly, typeof(IDocumentTypeFactory), ServiceLifetime.Singleton);

    public static IServiceCollection AddNoteStickersFactories(this IServiceCollection self, Assembly assembly) =>
        self.AddImplementations(assembly, typeof(INoteStickerFactory), ServiceLifetime.Singleton);

    /// <summary>Actions are registered as themselves, for factories to resolve by class.</summary>
    public static IServiceCollection AddDocumentActions(this IServiceCollection self, Assembly assembly) =>
        self.AddSelf(assembly, typeof(IDocumentAction), ServiceLifetime.Transient);

    public static IServiceCollection AddDocumentTriggers(this IServiceCollection self, Assembly assembly) =>
        self.AddSelf(assembly, typeof(IDocumentTrigger), ServiceLifetime.Transient);

    public static IServiceCollection AddDocumentTypeConfigurations(this IServiceCollection self, Assembly assembly) =>
        self.AddImplementations(assembly, typeof(IDocumentTypeConfiguration), ServiceLifetime.Singleton);

    /// <summary>
    /// Document templates are made per document by the template parts, so the parts are what is
    /// registered (as themselves).
    /// </summary>
    public static IServiceCollection AddDocumentTemplates(this IServiceCollection self, Assembly assembly) =>
        self.AddSelf(assembly, typeof(IDocumentTemplatePart), ServiceLifetime.Transient);

    public static IServiceCollection AddRegistryNumberComponentTypes(this IServiceCollection self, Assembly assembly) =>
        self.AddImplementations(assembly, typeof(IRegistryNumberComponentType), ServiceLifetime.Singleton);

    public static IServiceCollection AddDocumentXmlFactories(this IServiceCollection self, Assembly assembly) =>
        self.AddImplementations(assembly, typeof(IDocumentXmlFactory), ServiceLifetime.Singleton);

    /// <summary>
    /// Interfaces, abstract classes and open generic classes are skipped, because the container
    /// cannot build them without a concrete type.
    /// </summary>
    private static IEnumerable<Type> GetImplementations(Assembly assembly, Type contract) =>
        assembly.GetTypes().Where(x => x.IsClass && !x.IsAbstract && !x.ContainsGenericParameters && contract.IsAssignableFrom(x));

    private static IServiceCollection AddImplementations(this IServiceCollection self, Assembly assembly, Type contract, ServiceLifetime lifetime)
    {
        // Calling this twice with the same assembly and contract adds every descriptor twice,
        // because Add does not check for existing registrations.
        foreach (var type in GetImplementations(assembly, contract))
        {
            self.Add(new ServiceDescriptor(type, type, lifetime));
            // The contract forwards to the class registration instead of building its own
            // instance. A singleton is therefore the same object whether it is resolved by class
            // or by contract, and IEnumerable of the contract yields one entry per class.
            self.Add(new ServiceDescriptor(contract, provider => provider.GetRequiredService(type), lifetime));
        }
        return self;
    }

    private static IServiceCollection AddSelf(this IServiceCollection self, Assembly assembly, Type contract, ServiceLifetime lifetime)
    {
        // No contract registration is made here, so these classes can only be resolved by their
        // own type, not through IEnumerable of the contract.
        foreach (var type in GetImplementations(assembly, contract))
            self.Add(new ServiceDescriptor(type, type, lifetime));
        return self;
    }
}
