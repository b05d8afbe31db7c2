/*
 * Keeps one process-wide context for external modules. Initialize must run first: it creates the
 * modules folder under the app base directory, builds a DllLoadContext over it and hooks the
 * default context's Resolving event. When the default context cannot find an assembly, the handler
 * loads <name>.dll from that folder into the shared context. Unload unhooks the handler and drops
 * the context.
 */
using System.Reflection;
using System.Runtime.Loader;

namespace Demands.Infrastructure.Dll;

public static class ExternalModuleLoader
{
    private static DllLoadContext? _loadContext;
    private static string? _modulesPath;

    public static void Initialize(string modulesRelativePath)
    {
        // Once a folder is set, a later call with a different relative path throws. Unload does
        // not clear _modulesPath, so this still applies after unloading.
        if (!_modulesPath.IsNullOrWhiteSpace() && _modulesPath != Path.Combine(AppContext.BaseDirectory, modulesRelativePath))
            throw new ArgumentException("Нельзя изменить уже зарегистрированную папку модулей");

        if (_loadContext is not null)
            // Бизнес-логика уже инициализирована
            return;

        var basePath = AppContext.BaseDirectory;
        var modulesPath = Path.Combine(basePath, modulesRelativePath);
        if (!Directory.Exists(modulesPath))
            Directory.CreateDirectory(modulesPath);

        _modulesPath = modulesPath;
        _loadContext = new DllLoadContext(modulesPath);
        // Stores the context in AppDomain data under the key "ExternalModuleLoader.Context";
        // Unload resets that entry to null.
        AppDomain.CurrentDomain.SetData("ExternalModuleLoader.Context", _loadContext);

        AssemblyLoadContext.Default.Resolving += OnResolvingAssembly;
    }

    private static Assembly? OnResolvingAssembly(AssemblyLoadContext context,
        AssemblyName assemblyName)
    {
        // Returns null before Initialize and after Unload, so the default context's own resolution
        // failure stands.
        if (_loadContext is null || _modulesPath is null)
            return null;

        var dllName = $"{assemblyName.Name}.dll";
        var dllPath = Path.Combine(_modulesPath, dllName);

        if (File.Exists(dllPath))
            return _loadContext.LoadFromAssemblyPath(dllPath);

        return null;
    }

    public static void Unload()
    {
        if (_loadContext is not null)
        {
            // A non-collectible context cannot be unloaded, so Unload is only called when the
            // context is collectible.
            if (_loadContext.IsCollectible)
                _loadContext.Unload();
            _loadContext = null;
            AppDomain.CurrentDomain.SetData("ExternalModuleLoader.Context", null);

            AssemblyLoadContext.Default.Resolving -= OnResolvingAssembly;
        }
    }
}
