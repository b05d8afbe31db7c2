/*
 * A non-collectible assembly load context for external modules. A requested assembly that is
 * already in the default context is reused by its simple name; otherwise its path is resolved from
 * the folder given to the constructor.
 */
using System.Reflection;
using System.Runtime.Loader;

namespace Demands.Infrastructure.Dll;

public class DllLoadContext : AssemblyLoadContext
{
    private readonly AssemblyDependencyResolver _resolver;

    public DllLoadContext(string pluginPath)
        : base(isCollectible: false)
    {
        _resolver = new AssemblyDependencyResolver(pluginPath);
    }

    protected override Assembly? Load(AssemblyName assemblyName)
    {
        // Если сборка уже загружена — используем её, чтобы избежать дублей
        var existingAssembly = AssemblyLoadContext.Default.Assemblies
            .FirstOrDefault(a => a.GetName().Name == assemblyName.Name);

        // Matching uses the simple name only and ignores version, so a module gets whatever
        // version of that assembly the host has already loaded.
        if (existingAssembly != null)
        {
            return existingAssembly;
        }

        // Пытаемся найти сборку рядом с plugin-папкой (например, NPetrovich.dll)
        var assemblyPath = _resolver.ResolveAssemblyToPath(assemblyName);
        if (assemblyPath == null)
        {
            return null;
        }

        return LoadFromAssemblyPath(assemblyPath);
    }
}
