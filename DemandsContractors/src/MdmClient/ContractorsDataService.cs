/*
 * Serves contractors from an MDM company registry through an in-memory cache of actual versions,
 * with a separate map for superseded versions and for ids the registry did not know. The cache is
 * built lazily by loading every company. After that it is fed by registry create and update
 * events, by writes through CreateOrUpdate and by searches. Every one of these paths goes through
 * UpdateCache, which converts the actual version and files it by id, by model id and by normalized
 * names. Lookups fall back from the cache to the old-version map and then to a blocking registry
 * call, while duplicate checks use only the cached name map.
 */
using Demands.Common;
using Demands.Core.Model.Contractors;
using Demands.Infrastructure.Mdm;
using Demands.Services;
using Demands.Services.Extensions;
using Microsoft.Extensions.Logging;
using Cyriren.Mdm;
using Solo.Mdm.Shared.Models;
using Solo.Mdm.Shared.Services;
using System.Collections.Concurrent;

namespace Demands.Contractors.MdmClient;

internal class ContractorsDataService : MdmCatalogService<Company, Contractor> {
    private readonly IMdmClient _mdmClient;
    private readonly ICatalogMdmConverter<Company, Contractor> _converter;
    private readonly AsyncLazy<ActualCache> _actualCache;
    private readonly ILogger _logger;

    /// <summary>
    /// Holds contractors for ids that are not actual versions, keyed by version id. A null value
    /// records that the registry returned nothing for that id, so later Get calls return null
    /// without asking again; entries are dropped once the id shows up as an actual version.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, Contractor> _oldContractorVersions = [];

    public ContractorsDataService(
        IMdmClient mdmClient,
        ICatalogMdmConverter<Company, Contractor> converter,
        ILogger<ContractorsDataService> logger) : base(mdmClient, converter, logger) {
        _mdmClient = mdmClient;
        // Registry create and update events are routed into UpdateCache, keeping the cache in step
        // with changes made elsewhere.
        _mdmClient.GetRegistry<Company>().SubscribeOnEvents(new MdmEventsHandler<Company>(OnCompanyCreated, OnCompanyUpdated));
        _converter = converter;
        _logger = logger;
        // Loading is deferred until the first call that needs the cache.
        _actualCache = new AsyncLazy<ActualCache>(Preload);
    }

    /// <summary>
    /// Fetches every company in the registry and files the actual version of each into a fresh
    /// cache.
    /// </summary>
    private async Task<ActualCache> Preload(CancellationToken cancellationToken) {
        var companies = await _mdmClient.GetRegistry<Company>().LoadAll(cancellationToken);
        var cache = new ActualCache();
        foreach(var cn in companies) {
            UpdateCache(cache, cn);
        }
        return cache;
    }

    /// <summary>
    /// Tries the actual cache first (by version id, then by model id), then the old-version map,
    /// and last a blocking registry lookup. A fetched company always refreshes the cache with its
    /// actual version. If the requested id is that actual version, the cached copy is returned;
    /// otherwise the requested version is converted, stored in the old-version map and returned.
    /// </summary>
    public override Contractor Get(Guid id) {
        var cache = GetActualCache();
        var contractor = cache.Get(id);
        if(contractor != null)
            return contractor;
        if(_oldContractorVersions.TryGetValue(id, out contractor))
            return contractor;
        var result = TaskEx.RunSync(() => _mdmClient.GetRegistry<Company>().GetById(id));
        if(result == null) {
            _oldContractorVersions[id] = null;
            return null;
        }
        UpdateCache(cache, result);
        // Example: asking for V1 when the registry's actual version is V2 skips this return, so V2
        // goes into the cache while V1 is returned and remembered as an old version.
        if(result.Version.Id == result.ActualVersion.Id)
            return cache.Get(id);
        var entityContractor = _converter.Convert(result.Version.Model);
        entityContractor.Id = result.Version.Id;
        _oldContractorVersions[entityContractor.Id] = entityContractor;
        return entityContractor;
    }

    /// <summary>
    /// Fills in a new ModelId and Id when they are missing, then writes the converted company to
    /// the registry. The cache is refreshed from the entity the registry returns, so a following
    /// Get sees the write without waiting for an event, and the method returns the registry's
    /// actual version id.
    /// </summary>
    public override async Task<Guid> CreateOrUpdate(Contractor contractor) {
        contractor.Validate();
        contractor.ModelId ??= Guid.NewGuid();
        contractor.Id = contractor.Id == Guid.Empty ? Guid.NewGuid() : contractor.Id;
        var company = _converter.Convert(contractor);
        var mdmEntity = await _mdmClient.GetRegistry<Company>().CreateOrUpdate(company);
        var cache = await GetActualCacheAsync();
        UpdateCache(cache, mdmEntity);
        return mdmEntity.ActualVersion.Id;
    }

    /// <summary>
    /// Checks only the cached name map; no registry call is made beyond loading the cache.
    /// </summary>
    public override bool IsDuplicate(Contractor contractor, out Contractor original) 
        => GetActualCache().IsDuplicate(contractor, out original);


    /// <summary>
    /// A contractor is new when Get finds nothing for its Id, including a remembered miss.
    /// Otherwise it counts as edited when it differs under Equals from what Get returns.
    /// </summary>
    public override bool IsNewOrEdited(Contractor contractor) {
        var existingContractor = Get(contractor.Id);
        if(existingContractor == null)
            return true;
        return !existingContractor.Equals(contractor);
    }

    /// <summary>
    /// Runs a blocking registry search and files the actual version of each hit into the cache. The
    /// cached contractors are returned in registry order, so results come from the registry rather
    /// than from a possibly stale cache.
    /// </summary>
    public List<Contractor> SearchActual(string term, int count) {
        var cache = GetActualCache();
        var result = TaskEx.RunSync(() => _mdmClient.GetRegistry<Company>().Search(term, count));
        var resultContractors = new List<Contractor>();
        foreach(var company in result) {
            UpdateCache(cache, company);
            resultContractors.Add(cache.Get(company.ActualVersion.Id));
        }
        return resultContractors;
    }

    /// <summary>
    /// Blocking wrapper for synchronous callers such as Get, IsDuplicate and SearchActual.
    /// </summary>
    private ActualCache GetActualCache() => TaskEx.RunSync(() => GetActualCacheAsync());
    private async Task<ActualCache> GetActualCacheAsync(CancellationToken cancellationToken = default) {
        var result = await _actualCache.WithCancellation(cancellationToken);
        // After 15 minutes the lazy loader is reset. The reset affects only later calls; this call
        // still returns the cache it already awaited.
        if(DateTime.Now - result.InitTime > TimeSpan.FromMinutes(15)) {
            _actualCache.Reset();
        }
        if(result == null) {
            _logger.LogError("Не удалось загрузить данные о контрагентах");
            throw new Exception("Не удалось загрузить данные о контрагентах");
        }
        return result;
    }

    /// <summary>
    /// Both event handlers refresh the cache from the event's actual version, loading the cache
    /// first if needed.
    /// </summary>
    private async Task OnCompanyUpdated(Entity<Company> companyEntity, CancellationToken cancellationToken) {
        var cache = await GetActualCacheAsync();
        UpdateCache(cache, companyEntity);
    }

    private async Task OnCompanyCreated(Entity<Company> companyEntity, CancellationToken cancellationToken) {
        var cache = await GetActualCacheAsync();
        UpdateCache(cache, companyEntity);
    }

    /// <summary>
    /// Single entry point for cache updates. The actual version id is removed from the old-version
    /// map first, so an id once stored as old or as a miss is served from the cache from now on.
    /// The converted contractor takes the version id as its Id.
    /// </summary>
    private void UpdateCache(ActualCache cache, Entity<Company> companyEntity) {
        _oldContractorVersions.TryRemove(companyEntity.ActualVersion.Id, out _);
        var contractor = _converter.Convert(companyEntity.ActualVersion.Model);
        contractor.Id = companyEntity.ActualVersion.Id;
        cache.AddOrReplace(contractor);
    }

    /// <summary>
    /// Snapshot of actual contractors, looked up by version id, by model id, and by normalized
    /// name, short name and tax key; InitTime drives the 15-minute expiry.
    /// </summary>
    private class ActualCache {
        public DateTime InitTime { get; } = DateTime.Now;
        public Contractor? Get(Guid id) => _contractors.GetValueOrDefault(id) ?? _contractorsByModelId.GetValueOrDefault(id);
        private readonly ConcurrentDictionary<Guid, Contractor> _contractors = [];
        private readonly ConcurrentDictionary<Guid, Contractor> _contractorsByModelId = [];
        private readonly ConcurrentDictionary<string, Guid> _nameMap = [];

        /// <summary>
        /// A match is found when the normalized name is mapped, or when both the short name and the
        /// tax key are mapped; in the second case the id used is the one mapped to the key. The
        /// match counts as a duplicate only when it belongs to another contractor. A contractor
        /// that matches itself returns false with original set to null.
        /// </summary>
        public bool IsDuplicate(Contractor contractor, out Contractor original) {
            var name = CompanyNameNormalizer.NormalizeName(contractor.Name);
            var shortName = CompanyNameNormalizer.NormalizeName(contractor.ShortName);
            var key = CompanyNameNormalizer.NormalizeName(GetContractorKey(contractor));
            if(_nameMap.TryGetValue(name, out var nameContractorId)
                || (_nameMap.TryGetValue(shortName, out nameContractorId)
                    && _nameMap.TryGetValue(key ?? string.Empty, out nameContractorId))) {
                original = _contractors[nameContractorId];
                if(contractor.Id != nameContractorId)
                    return true;
            }
            original = null;
            return false;
        }

        /// <summary>
        /// A contractor equal to the one already stored under its Id is ignored. Otherwise it
        /// replaces that entry by Id and by ModelId, and its name, short name and tax key are moved
        /// in the name map, with the previous contractor's values as the old keys.
        /// </summary>
        internal void AddOrReplace(Contractor contractor) {
            if(_contractors.TryGetValue(contractor.Id, out var existingContractor) && contractor.Equals(existingContractor))
                return;
            _contractors[contractor.Id] = contractor;
            if(contractor.ModelId != null)
                _contractorsByModelId[contractor.ModelId.Value] = contractor;
            UpdateNameMap(contractor.Name, existingContractor?.Name, contractor);
            UpdateNameMap(contractor.ShortName, existingContractor?.ShortName, contractor);
            UpdateNameMap(GetContractorKey(contractor), GetContractorKey(existingContractor), contractor);
        }

        /// <summary>
        /// Builds the tax key: null when there is no taxpayer number, the number alone when there
        /// is no reason code, and otherwise both joined by a dash, e.g. "123" and "45" give
        /// "123-45".
        /// </summary>
        private string? GetContractorKey(Contractor contractor) {
            if(contractor == null || contractor.TaxpayerIdentificationNumber.IsNullOrWhiteSpace())
                return null;
            if(!contractor.TaxpayerIdentificationNumber.IsNullOrWhiteSpace() && contractor.TaxRegistrationReasonCode.IsNullOrWhiteSpace())
                return contractor.TaxpayerIdentificationNumber;
            return contractor.TaxpayerIdentificationNumber + "-" + contractor.TaxRegistrationReasonCode;
        }

        /// <summary>
        /// Maps the normalized new name to the contractor, skipping blank names. Renaming from X to
        /// Y removes X's normalized entry and adds Y's; a change that normalizes to the same string
        /// leaves the map untouched.
        /// </summary>
        private void UpdateNameMap(string? newName, string? existingName, Contractor contractor) {
            if(newName.IsNullOrWhiteSpace())
                return;
            var normalizedNewName = CompanyNameNormalizer.NormalizeName(newName);
            if(existingName == null) {
                _nameMap[normalizedNewName] = contractor.Id;
                return;
            }
            var normalizedExistingName = CompanyNameNormalizer.NormalizeName(existingName);
            if(normalizedNewName != normalizedExistingName) {
                _nameMap.TryRemove(normalizedExistingName, out _);
                _nameMap[normalizedNewName] = contractor.Id;
            }
        }
    }
}
