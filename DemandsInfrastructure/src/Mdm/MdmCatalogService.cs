/*
 * Serves a catalog backed by an MDM registry. It keeps a lazily preloaded cache of actual versions
 * and a separate dictionary for old versions and ids known to be missing. Reads check these first
 * and query MDM only on a miss. Every entity that comes back from MDM, whether through search,
 * lookup, create or subscribed create/update events, is written into the cache as its actual
 * version. The cache is reset once it is older than fifteen minutes, which makes the next access
 * load everything again.
 */
using System.Collections.Concurrent;
using Demands.Common;
using Demands.Core.Model;
using Demands.Services;
using Microsoft.Extensions.Logging;
using Cyriren.Mdm;
// ReSharper disable SuspiciousTypeConversion.Global

namespace Demands.Infrastructure.Mdm;

/// <summary>
/// Сервис для работы с каталогом из MDM
/// TMdmModel: тип модели MDM
/// TCatalogModel: тип модели каталога 
/// </summary>
public class MdmCatalogService<TMdmModel, TCatalogModel>: ICatalogService<TCatalogModel>
    where TCatalogModel : class, ICatalogModel
{
    /// <summary>
    /// Holds non-actual versions by version id. It also holds null entries for ids that MDM did not
    /// return, so repeated lookups of those ids skip the MDM call.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, TCatalogModel> _oldVersions = new();
    private readonly IMdmClient _mdmClient;
    private readonly ICatalogMdmConverter<TMdmModel, TCatalogModel> _converter;
    private readonly AsyncLazy<ActualCache<TCatalogModel>> _actualCache;

    /// <summary>
    /// Returns the actual version id that MDM reports, which can differ from the Id set on the
    /// model.
    /// </summary>
    public virtual async Task<Guid> CreateOrUpdate(TCatalogModel model)
    {
        model.ModelId ??= Guid.NewGuid();
        model.Id = model.Id == Guid.Empty
            ? Guid.NewGuid()
            : model.Id;
        TMdmModel converted = _converter.Convert(model);
        var entity = await _mdmClient.GetRegistry<TMdmModel>()
            .CreateOrUpdate(converted, CancellationToken.None);
        var cache = await GetActualCacheAsync();
        UpdateCache(cache, entity);
        return entity.ActualVersion.Id;
    }

    public async Task<bool> Delete(Guid modelId)
    {
        await _mdmClient.GetRegistry<TMdmModel>().Delete(modelId, CancellationToken.None);
        // MDM is called before the local cache is changed. The result reflects only the local
        // cache removal.
        var isDeleted = (await GetActualCacheAsync()).Delete(modelId);
        _oldVersions.TryRemove(modelId, out _);
        return isDeleted;
    }

    public virtual bool IsDuplicate(TCatalogModel model, out TCatalogModel? original) =>
        GetActualCache().IsDuplicate(model, out original);

    public virtual bool IsNewOrEdited(TCatalogModel model)
    {
        var old = Get(model.Id);
        return old is null || !old.Equals(model);
    }

    protected readonly ILogger Logger;

    protected MdmCatalogService(
        IMdmClient mdmClient,
        ICatalogMdmConverter<TMdmModel, TCatalogModel> converter,
        ILogger<MdmCatalogService<TMdmModel, TCatalogModel>> logger)
    {
        _mdmClient = mdmClient;
        // Created, updated and deleted events from the registry keep the caches in step with
        // changes made elsewhere.
        _mdmClient.GetRegistry<TMdmModel>().SubscribeOnEvents(new MdmEventsHandler<TMdmModel>(
            OnCreated,
            OnUpdated,
            OnDeleted));
        _converter = converter;
        Logger = logger;
        _actualCache = new AsyncLazy<ActualCache<TCatalogModel>>(Preload);
    }
    
    public async Task<TCatalogModel?> GetWithoutCacheAsync(Guid id, CancellationToken ct)
    {
        var cache = await GetActualCacheAsync(ct);
        // Passes ignoreCache, so only the actual-version cache is skipped. Old-version entries and
        // remembered misses are still returned.
        return Get(id, cache, true);
    }

    public async Task<TCatalogModel?> GetAsync(Guid id, CancellationToken ct)
    {
        var cache = await GetActualCacheAsync(ct);
        return Get(id, cache);
    }

    public async Task<List<TCatalogModel>> SearchAsync(string? term, int count, CancellationToken ct)
    {
        var cache = await GetActualCacheAsync(ct);
        // MDM decides relevance and ordering. The cache only supplies the converted records.
        var relevant = await _mdmClient.GetRegistry<TMdmModel>().Search(term, count, ct);
        return Search(cache, relevant);
    }

    public TCatalogModel? GetWithoutCache(Guid id)
    {
        var cache = GetActualCache();
        return Get(id, cache, true);
    }

    public virtual TCatalogModel? Get(Guid id)
    {
        var cache = GetActualCache();
        return Get(id, cache);
    }

    public List<TCatalogModel> Search(string? term, int count)
    {
        var cache = GetActualCache();
        var relevant = TaskEx.RunSync(() => _mdmClient.GetRegistry<TMdmModel>().Search(term, count));
        return Search(cache, relevant);
    }
    
    /// <summary>
    /// Lookup order is the actual cache, then the old-version dictionary, then MDM. When MDM
    /// returns the entity and the requested version is the actual one, the cached record is
    /// returned. Otherwise the requested historic version is converted, given its own version Id,
    /// and remembered in the old-version dictionary.
    /// </summary>
    private TCatalogModel? Get(Guid id, ActualCache<TCatalogModel> cache, bool ignoreCache = false)
    {
        TCatalogModel? result;
        if (!ignoreCache)
        {
            result = cache.Get(id);
        }
        else
        {
            result = null;
        }

        // TryGetValue also succeeds for a stored null miss, and in that case null is returned.
        if (result is not null || _oldVersions.TryGetValue(id, out result))
            return result;

        var entity = TaskEx.RunSync(() => _mdmClient.GetRegistry<TMdmModel>().GetById(id, CancellationToken.None));
        if (entity is null)
        {
            _oldVersions[id] = null!;
            return null;
        }
        
        UpdateCache(cache, entity);
        if (entity.Version.Id == entity.ActualVersion.Id)
            return cache.Get(id);
        
        var converted = _converter.Convert(entity.Version.Model);
        converted.Id = entity.Version.Id;
        _oldVersions[converted.Id] = converted;
        return converted;
    }

    private List<TCatalogModel> Search(ActualCache<TCatalogModel> cache, List<Cyriren.Mdm.Entity<TMdmModel>> entities)
    {
        var result = new List<TCatalogModel>();
        foreach (var entity in entities)
        {
            UpdateCache(cache, entity);
            // Each result is read back under its actual version id, so the list follows MDM's
            // order.
            result.Add(cache.Get(entity.ActualVersion.Id)!);
        }

        return result;
    }

    private async Task<ActualCache<TCatalogModel>> Preload(CancellationToken cancellationToken)
    {
        var entities = await _mdmClient.GetRegistry<TMdmModel>().LoadAll(cancellationToken);
        // GetUniqueTraits is handed to the cache and is used by IsDuplicate through it.
        var cache = new ActualCache<TCatalogModel>(GetUniqueTraits);
        foreach (var entity in entities)
            UpdateCache(cache, entity);

        return cache;
    }
    
    /// <summary>
    /// With the default of no traits, a subclass has to override this to provide any traits.
    /// </summary>
    protected virtual IEnumerable<string> GetUniqueTraits(TCatalogModel value) => [];

    protected ActualCache<TCatalogModel> GetActualCache() => 
        TaskEx.RunSync(() => GetActualCacheAsync());

    private async Task<ActualCache<TCatalogModel>> GetActualCacheAsync(CancellationToken cancellationToken = default)
    {
        var cache = await _actualCache.WithCancellation(cancellationToken);
        // A cache older than fifteen minutes is still returned to this caller. Only the next
        // access waits for Preload to run again.
        if (DateTime.Now - cache.InitTime > TimeSpan.FromMinutes(15))
            _actualCache.Reset();

        if (cache is null)
        {
            var errorMessage = $"Не удалось загрузить данные о контрагентах";
            Logger.LogError(errorMessage);
            throw new Exception(errorMessage);
        }

        return cache;
    }
    
    private void UpdateCache(ActualCache<TCatalogModel> cache, Cyriren.Mdm.Entity<TMdmModel> companyEntity)
    {
        // Drops any old-version or miss entry under the actual version id, so it cannot shadow the
        // fresh record in Get.
        _oldVersions.TryRemove(companyEntity.ActualVersion.Id, out _);
        var record = _converter.Convert(companyEntity.ActualVersion.Model);
        // The record's Id is the version id and its ModelId is the MDM entity id, the same pairing
        // that Get and Delete use.
        record.Id = companyEntity.ActualVersion.Id;
        record.ModelId = companyEntity.Id;
        cache.AddOrReplace(record);
    }

    private async Task OnUpdated(Cyriren.Mdm.Entity<TMdmModel> companyEntity, CancellationToken cancellationToken)
    {
        var cache = await GetActualCacheAsync(cancellationToken);
        UpdateCache(cache, companyEntity);
    }

    private async Task OnCreated(Cyriren.Mdm.Entity<TMdmModel> companyEntity, CancellationToken cancellationToken)
    {
        var cache = await GetActualCacheAsync(cancellationToken);
        UpdateCache(cache, companyEntity);
    }

    /// <summary>
    /// Clears the id from both the actual cache and the old-version dictionary, as Delete does, but
    /// does not call MDM.
    /// </summary>
    private async Task OnDeleted(Guid id, CancellationToken cancellationToken)
    {
        var cache = await GetActualCacheAsync(cancellationToken);
        cache.Delete(id);
        _oldVersions.TryRemove(id, out _);
    }
}
