using System.Reflection;
using Demands.Core.Converters;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Demands.Application.Extensions;

public static class DocumentFieldConverterServiceCollectionExtensions
{
    /// <summary>
    /// Registers every concrete <see cref="IDocumentFieldConverterProvider"/> of the assembly as a
    /// singleton. A provider type already registered is not added again, since the field service
    /// refuses two tables for one document type.
    /// </summary>
    public static void AddDocumentFieldConverterProviders(this IServiceCollection self, Assembly assembly)
    {
        var providerType = typeof(IDocumentFieldConverterProvider);
        foreach (var type in assembly.GetTypes().Where(x => x.IsClass && !x.IsAbstract && !x.ContainsGenericParameters && providerType.IsAssignableFrom(x)))
            self.TryAddEnumerable(ServiceDescriptor.Singleton(providerType, type));
    }
}
