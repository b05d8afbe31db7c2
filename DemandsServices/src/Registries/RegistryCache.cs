/*
 * Keeps an in-memory, thread-safe map of registries by Id. It is filled by Initialize from the
 * registry data service and kept current through AddOrUpdate when a registry is saved.
 */
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Registries;
using Microsoft.Extensions.DependencyInjection;
using Solo.Toolbox.Extensions;

namespace Demands.Services.Registries;

public class RegistryCache : IRegistryCache
{
    private readonly ConcurrentDictionary<Guid, Registry> _registryById;
    private readonly IServiceProvider _serviceProvider;

    public RegistryCache(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
        _registryById = new();
    }

    public Registry Get(Guid id)
    {
        return _registryById.GetOrDefault(id);
    }

    public void AddOrUpdate(Registry registry)
    {
        // A whole-object replacement. The update delegate ignores the old value, so the latest
        // registry passed in always wins.
        _registryById.AddOrUpdate(registry.Id, registry, (_, _) => registry);
    }

    public async Task Initialize(CancellationToken ct)
    {
        // A fresh scope lets a scoped data service be resolved from this long-lived cache;
        // disposing the scope releases it after loading.
        using var scope = _serviceProvider.CreateScope();
        var registriesData = scope.ServiceProvider.GetRequiredService<IRegistryDataService>();
        var registryDTOs = await registriesData.GetAll(ct);

        // Between Clear and the adds, readers can see an empty or partly filled cache.
        _registryById.Clear();

        // TryAdd keeps the first DTO if the data returns the same Id twice.
        registryDTOs.ForEach(x => _registryById.TryAdd(x.Id, x.FromDataDTO()));
    }
}
