/*
 * Extension methods that fill the DI container at startup. AddDllModules loads every .dll in the
 * "modules" folder under the application base directory, and lets each concrete DllModule type in
 * those assemblies register its own services. The other "From" methods pass an assembly on to
 * infrastructure helpers, which scan it for services, declension rules, data seeders and migration
 * patches. AddLegacyChangeHandlers registers the legacy history-item storage and two change
 * handlers as singletons.
 */
using System.Reflection;
using System.Runtime.Loader;
using Demands.Common;
using Demands.Infrastructure.Dll;
using Demands.Infrastructure.Legacy.DocumentHistoryItems;
using Demands.Infrastructure.Public.Extensions;
using Demands.Infrastructure.Public.Legacy;
using Demands.Storage.DataServices.Handlers;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Demands;

public static class ServiceCollectionExtensions
{
    public static void AddDllModules(this IServiceCollection self, IConfiguration configuration)
    {
        var modulesFolderName = "modules";
        ExternalModuleLoader.Initialize(modulesFolderName);

        // GetFiles searches only the top level of the folder and throws DirectoryNotFoundException
        // if the folder is missing.
        var files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, modulesFolderName), "*.dll");
        foreach (var file in files)
        {
            // The first DllLoadContext among all live load contexts is looked up again for each
            // file. When none exists, loader is null and the null-coalescing step below loads the
            // file into the default context instead.
            var loader = AssemblyLoadContext.All.OfType<DllLoadContext>().FirstOrDefault();
            var assembly = loader?.LoadFromAssemblyPath(file);
            assembly ??=  Assembly.LoadFrom(file); //Если не можем подгрузить, то пробуем грузануть по общему пути и вызвать исключение

            // GetTypes throws ReflectionTypeLoadException if any type in the assembly cannot be
            // loaded, which aborts the whole registration loop.
            assembly.GetTypes()
                .Where(t => t is { IsClass: true, IsAbstract: false } && typeof(DllModule).IsAssignableFrom(t))
                .ForEach(typeToRegister =>
                {
                    // CreateInstance needs a public parameterless constructor and throws
                    // MissingMethodException without one; the pattern check only guards against a
                    // null result.
                    if (Activator.CreateInstance(typeToRegister) is DllModule module)
                    {
                        module.ConfigureServices(self, configuration);
                    }
                });
        }
    }

    public static void AddInfrastructureServicesFrom(this IServiceCollection self, Assembly assembly)
    {
        self.AddInfrastructureServices(assembly);
    }

    public static void AddDeclensionRulesFrom(this IServiceCollection self, Assembly assembly)
    {
        self.AddDeclensionRules(assembly);
    }
    
    /// <summary>
    /// Добавляет в контейнер все сидеры данных (<see cref="Infrastructure.DataSeeding.ISeedLoader{T}"/>)
    /// из указанной сборки
    /// </summary>
    public static void AddDataSeedersFrom(this IServiceCollection services, Assembly assembly) 
        => services.AddDataSeeders(assembly);

    public static void AddMigrationPatchesFrom(this IServiceCollection self, Assembly assembly)
    {
        self.AddMigrationPatches(assembly);
    }

    public static void AddLegacyChangeHandlers(this IServiceCollection self)
    {
        // Для обработки устаревших объектов
        self.AddSingleton<ILegacyDocumentHistoryItemStorage, LegacyDocumentHistoryItemStorage>();
        // AddSingleton appends rather than replaces, so both change handlers are kept and resolve
        // together through IEnumerable<IChangeHandler>.
        self.AddSingleton<IChangeHandler, LegacyDocumentHistoryItemChangeHandler>();   
        self.AddSingleton<IChangeHandler, LegacyDeleteOldDocumentHistoryItemsChangeHandler>();
    }
}
