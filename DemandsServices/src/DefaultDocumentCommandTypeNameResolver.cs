/*
 * Maps document command types to stored names and back. GetName only checks the type and returns
 * its short name. GetType looks the name up in a map that is built on the first lookup from every
 * class implementing the command interface in the assemblies loaded by then.
 */
using Demands.Core.Model.Commands;

namespace Demands.Services;

/// <summary>
/// A command type is stored under its class name. The command types are those of the loaded
/// assemblies; a name used by two types is refused at start.
/// </summary>
public class DefaultDocumentCommandTypeNameResolver : IDocumentCommandTypeNameResolver
{
    /// <summary>
    /// Lazy defers the assembly scan to the first GetType call; a duplicate-name exception thrown
    /// by the factory is cached and thrown again by later calls.
    /// </summary>
    private readonly Lazy<Dictionary<string, Type>> _typeByName = new(LoadCommandTypes);

    public string GetName(Type commandType)
    {
        ArgumentNullException.ThrowIfNull(commandType);
        if (!typeof(IDocumentCommand).IsAssignableFrom(commandType))
            throw new ArgumentException($"{commandType} не является командой документа", nameof(commandType));
        return commandType.Name;
    }

    public Type GetType(string name) =>
        name != null && _typeByName.Value.TryGetValue(name, out var type) ? type : null;

    private static Dictionary<string, Type> LoadCommandTypes()
    {
        var types = AppDomain.CurrentDomain.GetAssemblies()
            .Where(x => !x.IsDynamic)
            .SelectMany(GetLoadableTypes)
            .Where(x => x.IsClass && !x.IsGenericTypeDefinition && typeof(IDocumentCommand).IsAssignableFrom(x))
            .ToList();

        // Names are taken without their namespace, so two command classes with the same name in
        // different namespaces count as a duplicate.
        var duplicate = types.GroupBy(x => x.Name).FirstOrDefault(x => x.Count() > 1);
        if (duplicate != null)
            throw new InvalidOperationException($"Несколько команд документа с именем {duplicate.Key}: {string.Join(", ", duplicate)}");

        return types.ToDictionary(x => x.Name, StringComparer.Ordinal);
    }

    private static IEnumerable<Type> GetLoadableTypes(System.Reflection.Assembly assembly)
    {
        try
        {
            return assembly.GetTypes();
        }
        catch (System.Reflection.ReflectionTypeLoadException e)
        {
            // When some types fail to load, the ones that did load are still used.
            return e.Types.Where(x => x != null);
        }
    }
}
