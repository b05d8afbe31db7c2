// Stand-in for Cyriren.Mdm: the master-data client and its per-type registries.
namespace Cyriren.Mdm;

public interface IMdmClient
{
    IMdmRegistry<T> GetRegistry<T>();
}

public interface IMdmRegistry<T>
{
    Task<List<Entity<T>>> LoadAll(CancellationToken ct = default);

    /// <summary>The entity that has this entity id or version id; null when the service knows neither.</summary>
    Task<Entity<T>> GetById(Guid id, CancellationToken ct = default);

    /// <summary>Entities matching the term, as many as the service returns up to <paramref name="count"/>.</summary>
    Task<List<Entity<T>>> Search(string term, int count, CancellationToken ct = default);

    /// <summary>Stores the model as a new version of its entity (a new entity when its id is unknown).</summary>
    Task<Entity<T>> CreateOrUpdate(T model, CancellationToken ct = default);

    Task Delete(Guid modelId, CancellationToken ct = default);

    /// <summary>
    /// The handler is called for the changes made through this client; this plain client has no
    /// channel on which the service would tell about changes made elsewhere.
    /// </summary>
    void SubscribeOnEvents(MdmEventsHandler<T> handler);
}
