using System.Collections.Concurrent;
using Demands.Core.Data.DTO.Search;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;
using Demands.Services.Public;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Services.Search;

/// <summary>
/// The sections (lists of tabs) of each aggregated profile: the defaults with the stored ones laid
/// over them, made once and kept with their attention counters. Changes to a profile's sections are
/// applied one at a time.
/// </summary>
public class SectionCache
{
    private readonly IServiceScopeFactory _scopeFactory;
    private readonly ISectionFactory _sectionFactory;
    private readonly SectionCacheConfiguration _configuration;
    private readonly ConcurrentDictionary<Guid, Entry> _entries = new();

    public SectionCache(IServiceScopeFactory scopeFactory, ISectionFactory sectionFactory, SectionCacheConfiguration configuration)
    {
        _scopeFactory = scopeFactory;
        _sectionFactory = sectionFactory;
        _configuration = configuration;
    }

    /// <summary>The profile's sections, copied from the cache.</summary>
    public async Task<List<Section>> Get(AggregatedProfile profile, CancellationToken ct)
    {
        var entry = await GetEntry(profile, ct);
        await entry.Lock.WaitAsync(ct);
        try
        {
            return entry.Sections.Select(x => x.FromDataDTO()).ToList();
        }
        finally
        {
            entry.Lock.Release();
        }
    }

    /// <summary>Changes the cached sections of the profile; the change is not stored.</summary>
    public async Task Update(AggregatedProfile profile, Action<List<SectionDataDTO>> update)
    {
        var entry = await GetEntry(profile, CancellationToken.None);
        await entry.Lock.WaitAsync();
        try
        {
            update(entry.Sections);
        }
        finally
        {
            entry.Lock.Release();
        }
    }

    private async Task<Entry> GetEntry(AggregatedProfile profile, CancellationToken ct)
    {
        if (_entries.TryGetValue(profile.Id, out var entry))
            return entry;

        var sections = await Load(profile, ct);
        return _entries.GetOrAdd(profile.Id, _ => new Entry(sections));
    }

    private async Task<List<SectionDataDTO>> Load(AggregatedProfile profile, CancellationToken ct)
    {
        using var scope = _scopeFactory.CreateScope();
        var dataService = scope.ServiceProvider.GetRequiredService<ISectionDataService>();
        var stored = await dataService.Get(profile.Profiles.Select(x => x.Id).Append(profile.MainProfile.RealEmployee.Id).Distinct());
        ct.ThrowIfCancellationRequested();

        if (!_configuration.CreateDefaultSections)
            return stored;

        // Tabs are not stored with a section: a stored section takes the place of the default one
        // with its id and keeps the default's tabs.
        return _sectionFactory.CreateDefault(profile).Select(section =>
        {
            var saved = stored.FirstOrDefault(x => x.Id == section.Id);
            if (saved == null)
                return section;
            saved.Tabs = section.Tabs;
            return saved;
        }).ToList();
    }

    private sealed class Entry(List<SectionDataDTO> sections)
    {
        public List<SectionDataDTO> Sections { get; } = sections;

        public SemaphoreSlim Lock { get; } = new(1, 1);
    }
}
