/*
 * Registers the XML exporter with dependency injection, and lets callers add every options
 * configurator found in an assembly.
 */
using System.Reflection;
using Demands.Infrastructure.EdocXml;
using Demands.Services;
using Demands.Services.EdocXml;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Demands.Infrastructure.EdocXml.Extensions;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddEdocXmlExporter(this IServiceCollection self)
    {
        self.AddTransient<IEdocXmlExporter, EdocXmlExporter>();
        self.AddTransient<EdocDocumentXmlConverter>();
        
        self.AddOptions<EdocXmlExporterOptions>();
        
        // The plain options object is the IOptions value, so all registered configurators run
        // once, on first resolution, and later resolutions share the result.
        self.AddSingleton<EdocXmlExporterOptions>(x => x.GetRequiredService<IOptions<EdocXmlExporterOptions>>().Value);
        self.AddSingleton<IConfigureOptions<EdocXmlExporterOptions>, ConfigureEdocXmlExporterOptions>();

        return self;
    }
    
    public static IServiceCollection AddEdocXmlExporterOptionsFromAssembly(this IServiceCollection self,
        Assembly assembly)
    {
        var contractType = typeof(IConfigureOptions<EdocXmlExporterOptions>);

        // Each non-abstract, non-generic type that implements
        // IConfigureOptions<EdocXmlExporterOptions> is added as a singleton, and the options
        // system applies them in registration order.
        assembly.GetTypes()
            .Where(x => x.GetInterfaces().Contains(contractType))
            .Where(x => !x.IsAbstract)
            .Where(x => !x.IsGenericType)
            .ForEach(x =>
            {
                self.Add(new ServiceDescriptor(contractType, x, ServiceLifetime.Singleton));
            });

        return self;
    }
}
