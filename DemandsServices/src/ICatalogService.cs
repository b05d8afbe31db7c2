namespace Demands.Services;

/// <summary>A catalog of reference records (contractors ...) kept by an outside master data service or a file.</summary>
public interface ICatalogService<TCatalogModel>
{
    TCatalogModel Get(Guid id);

    Task<TCatalogModel> GetAsync(Guid id, CancellationToken ct);

    Task<List<TCatalogModel>> SearchAsync(string term, int count, CancellationToken ct);

    /// <summary>Stores the record (a new one or a change) and gives its id.</summary>
    Task<Guid> CreateOrUpdate(TCatalogModel model);
}
