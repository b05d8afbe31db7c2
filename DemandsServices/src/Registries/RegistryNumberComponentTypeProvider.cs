/*
 * Indexes the injected registry number component types by their Name so they can be looked up by a
 * component's type name.
 */
using System.Collections.Generic;
using System.Linq;
using Solo.Toolbox.Extensions;

namespace Demands.Services.Registries;

public class RegistryNumberComponentTypeProvider(IEnumerable<IRegistryNumberComponentType> renderers)
{
    /// <summary>
    /// ToDictionary throws ArgumentException if two component types share a Name.
    /// </summary>
    private readonly Dictionary<string, IRegistryNumberComponentType> _componentTypeByName =
        renderers.ToDictionary(x => x.Name);

    public IRegistryNumberComponentType Get(string componentName) 
        => _componentTypeByName.GetOrDefault(componentName);

    public IReadOnlyCollection<IRegistryNumberComponentType> GetAll() 
        => _componentTypeByName.Values;
}
