// Stand-in for Cyriren.SearchEngine: providers where indexes live: in process memory, or (the
// PostgreSQL provider) also in a table of the database its connection string names, read back when
// the index is set up again after a restart.
namespace Cyriren.SearchEngine;

public sealed class SearchEngineProviders
{
    internal SearchEngineProviders()
    {
    }

    public SearchEngineProvider GetInMemoryProvider() => new("inmemory", new SearchEngineProviderOptions(), null);

    public SearchEngineProvider GetPostgreSqlProvider(string connectionString, Action<SearchEngineProviderOptions> configure = null)
    {
        var options = new SearchEngineProviderOptions();
        configure?.Invoke(options);
        return new SearchEngineProvider("postgresql:" + connectionString, options, connectionString);
    }
}

public sealed class SearchEngineProviderOptions
{
    internal bool DocumentPatchingDisabled { get; private set; }
    internal bool DocumentsQueueDisabled { get; private set; }

    /// <summary>Without patching a changed document is always rewritten whole (what this stand-in does anyway).</summary>
    public SearchEngineProviderOptions DisableDocumentPatching(bool disable = true)
    {
        DocumentPatchingDisabled = disable;
        return this;
    }

    /// <summary>Without the queue a put is visible to searches as soon as it returns (always so here).</summary>
    public SearchEngineProviderOptions DisableDocumentsQueue(bool disable = true)
    {
        DocumentsQueueDisabled = disable;
        return this;
    }
}

/// <summary>
/// Indexes set up under the same provider key, name and version are one index for the whole
/// process, so a second provider for the same store sees the documents the first one put.
/// </summary>
public sealed class SearchEngineProvider
{
    private static readonly Dictionary<string, SearchIndex> Indexes = new();
    private readonly string _key;
    private readonly string _connectionString;

    internal SearchEngineProviderOptions Options { get; }

    internal SearchEngineProvider(string key, SearchEngineProviderOptions options, string connectionString)
    {
        _key = key;
        Options = options;
        _connectionString = connectionString;
    }

    public Task<ISearchIndex> SetupIndex(IndexDefinition definition, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(definition);
        ct.ThrowIfCancellationRequested();
        var key = $"{_key}|{definition.Name}|{definition.Version}";
        lock (Indexes)
        {
            if (!Indexes.TryGetValue(key, out var index) || index.Definition.Document != definition.Document)
            {
                var table = _connectionString == null ? null : new PostgreSqlIndexTable(_connectionString, $"{definition.Name}.{definition.Version}");
                index = new SearchIndex(definition, table);
                Indexes[key] = index;
            }

            return Task.FromResult<ISearchIndex>(index);
        }
    }
}
