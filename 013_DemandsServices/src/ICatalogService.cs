namespace Demands.Services;

/// <summary>A catalog of reference records (contractors ...) kept by an outside master data service or a file.</summary>
public interface ICatalogService<TCatalogModel>
{
    TCatalogModel Get(Guid id);

    Task<TCatalogModel> GetAsync(Guid id, CancellationToken ct);

    /// <summary>The record read from the source, past the cache.</summary>
    TCatalogModel GetWithoutCache(Guid id);

    Task<TCatalogModel> GetWithoutCacheAsync(Guid id, CancellationToken ct);

    List<TCatalogModel> Search(string term, int count);

    Task<List<TCatalogModel>> SearchAsync(string term, int count, CancellationToken ct);

    /// <summary>Stores the record (a new one or a change) and gives its id.</summary>
    Task<Guid> CreateOrUpdate(TCatalogModel model);

    Task<bool> Delete(Guid modelId);

    /// <summary>Whether the record repeats a stored one, which is given.</summary>
    bool IsDuplicate(TCatalogModel model, out TCatalogModel original);

    bool IsNewOrEdited(TCatalogModel model);
}
