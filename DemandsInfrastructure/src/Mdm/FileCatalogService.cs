/*
 * Serves a catalog from a JSON file. The file is read once, on first use, into a concurrent
 * dictionary keyed by version Id and ModelId. Every lookup, search, create and delete then works
 * only on that in-memory dictionary, and the file is never written. The sync members block on the
 * same lazy load as the async ones. Subclasses supply the file path, the fields that are searched
 * and the sort key.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Encodings.Web;
using System.Text.Unicode;
using Demands.Common;
using Demands.Core;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Services;
using Solo.Mdm.Shared.Services;

namespace Demands.Infrastructure.Mdm;

public abstract class FileCatalogService<
    TCatalogModel,
    TCatalogModelDataDTO
>: ICatalogService<TCatalogModel>
    where TCatalogModel: class, ICatalogModel
    where TCatalogModelDataDTO: EntityDataDTO
{
    /// <summary>
    /// Property names match case-insensitively, enums are read as strings, and the encoder lets all
    /// Unicode ranges through unescaped.
    /// </summary>
    private readonly JsonSerializerOptions _serializerOptions = new()
    {
        PropertyNameCaseInsensitive = true,
        WriteIndented = true,
        Encoder = JavaScriptEncoder.Create(UnicodeRanges.All),
        Converters = { new JsonStringEnumConverter() }
    };

    private readonly IDTOConverter _converter;
    /// <summary>
    /// Built lazily so the file is read only when the first lookup needs it, and then shared by all
    /// later calls.
    /// </summary>
    private readonly AsyncLazy<ConcurrentDictionary<CatalogCacheKey, TCatalogModel>> _cache;
    protected abstract string FilePath { get; }
    protected abstract IEnumerable<string?> GetSearchFields(TCatalogModel value);
    protected abstract string SearchOrderBy(TCatalogModel value);

    protected FileCatalogService(DTOConverter dtoConverter)
    {
        // Single throws unless exactly one Integration converter for this DTO type produces
        // TCatalogModel.
        _converter = dtoConverter
            .GetByDTOType(DTOConverterMark.Integration, typeof(TCatalogModelDataDTO))
            .Single(x => x.Type == typeof(TCatalogModel));
        _cache = new AsyncLazy<ConcurrentDictionary<CatalogCacheKey, TCatalogModel>>(LoadCache);
    }

    public Task<TCatalogModel?> GetWithoutCacheAsync(Guid id, CancellationToken ct) => GetAsync(id, ct);

    public async Task<TCatalogModel?> GetAsync(Guid id, CancellationToken ct)
    {
        var cache = await GetCacheAsync(ct);
        // A match on either key part is enough, so passing a model id returns whichever of its
        // versions the enumeration reaches first. With no match, the default pair gives a null
        // Value.
        return cache.FirstOrDefault(x => x.Key.Id == id || x.Key.ModelId == id).Value;
    }

    public Task<List<TCatalogModel>> SearchAsync(string? term, int count, CancellationToken ct) => Search(term, count).AsTask();
    public TCatalogModel? GetWithoutCache(Guid id) => Get(id);

    public TCatalogModel? Get(Guid id)
    {
        var cache = GetCache();
        return cache.FirstOrDefault(x => x.Key.Id == id || x.Key.ModelId == id).Value;
    }

    /// <summary>
    /// An empty or null term returns up to count models. Otherwise, a model matches when any
    /// non-null search field starts with the normalised term.
    /// </summary>
    public List<TCatalogModel> Search(string? term, int count)
    {
        // Normalised as the search fields are.
        var normalizedTerm = CompanyNameNormalizer.NormalizeName(term?.Trim());
        if (normalizedTerm.IsNullOrEmpty())
            return GetCache().Values
                .Take(count)
                .OrderBy(SearchOrderBy)
                .ToList();

        return GetCache().Values
            .Where(x => GetSearchFields(x)
                .Any(f => f != null && f.StartsWith(normalizedTerm!)))
            .OrderBy(SearchOrderBy)
            .ToList();
    }

    /// <summary>
    /// Removes every key that carries this ModelId. All returns true when each removal succeeds,
    /// and also when no key matched.
    /// </summary>
    public async Task<bool> Delete(Guid modelId)
    {
        var cache = await GetCacheAsync();
        var all = cache
            .Where(x => x.Key.ModelId == modelId)
            .Select(x => x.Key)
            .ToList();
        return all.All(x => cache.Remove(x, out _));
    }

    /// <summary>
    /// Always reports no duplicate and sets original to null.
    /// </summary>
    public bool IsDuplicate(TCatalogModel model, out TCatalogModel? original)
    {
        original = null;
        return false;
    }

    /// <summary>
    /// Fills in a missing Id and ModelId, then inserts the model or replaces the entry under the
    /// same key. For example, a model with an empty Id and a null ModelId gets two new Guids and is
    /// stored under both.
    /// </summary>
    public async Task<Guid> CreateOrUpdate(TCatalogModel model)
    {
        model.Id = model.Id == Guid.Empty 
            ? Guid.NewGuid()
            : model.Id;
        model.ModelId ??= Guid.NewGuid();
        var cache = await GetCacheAsync();
        cache.AddOrUpdate(
            new CatalogCacheKey(model.Id, model.ModelId),
            model, 
            (_, _) => model);

        return model.Id;
    }

    public bool IsNewOrEdited(TCatalogModel model)
    {
        var old = Get(model.Id);
        // Relies on the model type's Equals to tell whether anything changed.
        return old is null || !old.Equals(model);
    }
    
    /// <summary>
    /// Blocks the caller until the lazy load finishes, so the first sync call pays for reading the
    /// file.
    /// </summary>
    private ConcurrentDictionary<CatalogCacheKey, TCatalogModel> GetCache() => 
        TaskEx.RunSync(() => GetCacheAsync());
    
    private async Task<ConcurrentDictionary<CatalogCacheKey, TCatalogModel>> GetCacheAsync(CancellationToken ct = default) => 
        await _cache.WithCancellation(ct);

    private async Task<ConcurrentDictionary<CatalogCacheKey, TCatalogModel>> LoadCache(CancellationToken ct)
    {
        var fileContent = await File.ReadAllTextAsync(FilePath, ct);
        var entities = JsonSerializer.Deserialize<TCatalogModelDataDTO[]>(fileContent, _serializerOptions)!;
        // ToDictionary throws if two records share the same Id and ModelId pair.
        var cache = entities.Select(FromDTO)
            .ToDictionary(x => new CatalogCacheKey(x.Id, x.ModelId));
        return new ConcurrentDictionary<CatalogCacheKey, TCatalogModel>(cache);
    }

    private TCatalogModelDataDTO ToDTO(TCatalogModel model) => (TCatalogModelDataDTO)_converter.ConvertToDTO(model);
    private TCatalogModel FromDTO(TCatalogModelDataDTO dto) => (TCatalogModel)_converter.ConvertFromDTO(dto, null!);
}
