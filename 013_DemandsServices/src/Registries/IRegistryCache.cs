using Demands.Core.Model.Registries;

namespace Demands.Services.Registries;

public interface IRegistryCache
{
    Registry Get(Guid id);

    void AddOrUpdate(Registry registry);

    Task Initialize(CancellationToken ct);
}
