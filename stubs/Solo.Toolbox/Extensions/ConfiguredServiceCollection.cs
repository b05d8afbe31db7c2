// Stands in for Solo.Toolbox (Solo.Toolbox.Extensions), the maker's utility library, which no package registry serves.
using System.Collections;
using Microsoft.Extensions.DependencyInjection;

namespace Solo.Toolbox.Extensions;

/// <summary>
/// What <see cref="ServiceCollectionExtensions.AddConfiguration{T}"/> returns: the same service collection, so
/// registrations can go on in a chain, which also converts to the bound settings object.
/// </summary>
public sealed class ConfiguredServiceCollection<T> : IServiceCollection
{
    private readonly IServiceCollection _services;

    public ConfiguredServiceCollection(IServiceCollection services, T configuration)
    {
        _services = services ?? throw new ArgumentNullException(nameof(services));
        Configuration = configuration;
    }

    /// <summary>The settings object bound from configuration and registered as a singleton.</summary>
    public T Configuration { get; }

    public static implicit operator T(ConfiguredServiceCollection<T> self) => self == null ? default : self.Configuration;

    public ServiceDescriptor this[int index] { get => _services[index]; set => _services[index] = value; }
    public int Count => _services.Count;
    public bool IsReadOnly => _services.IsReadOnly;
    public void Add(ServiceDescriptor item) => _services.Add(item);
    public void Clear() => _services.Clear();
    public bool Contains(ServiceDescriptor item) => _services.Contains(item);
    public void CopyTo(ServiceDescriptor[] array, int arrayIndex) => _services.CopyTo(array, arrayIndex);
    public IEnumerator<ServiceDescriptor> GetEnumerator() => _services.GetEnumerator();
    public int IndexOf(ServiceDescriptor item) => _services.IndexOf(item);
    public void Insert(int index, ServiceDescriptor item) => _services.Insert(index, item);
    public bool Remove(ServiceDescriptor item) => _services.Remove(item);
    public void RemoveAt(int index) => _services.RemoveAt(index);
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
