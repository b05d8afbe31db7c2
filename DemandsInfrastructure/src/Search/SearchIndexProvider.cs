/*
 * Builds and holds the document and document-relation search indexes. InitializeAsync must run
 * before either property is read, since the getters throw InvalidOperationException until their
 * index exists. Each index gets a fixed name and version 1 and is set up through a provider picked
 * from the configured connection string. An index already set up is skipped, so repeated calls
 * only create what is missing.
 */
using Demands.Core;
using Demands.Core.Model;
using Demands.Infrastructure.Search.Documents;
using Demands.Infrastructure.Search.Documents.Components;
using Demands.Infrastructure.Search.DocumentRelations;
using Demands.Services;
using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search;

internal class SearchIndexProvider : ISearchIndexProvider
{
    private readonly IReadOnlyCollection<IDocumentComponentDefinition> _componentDefinitions;
    private ISearchIndex _documentSearchIndex;
    private ISearchIndex _documentRelationSearchIndex;
    
    public ISearchIndex DocumentSearchIndex
    {
        get
        {
            if (_documentSearchIndex == null)
            {
                throw new InvalidOperationException("Call InitializeAsync before use");
            }

            return _documentSearchIndex;
        }
    }
    
    public ISearchIndex DocumentRelationSearchIndex
    {
        get
        {
            if (_documentRelationSearchIndex == null)
            {
                throw new InvalidOperationException("Call InitializeAsync before use");
            }

            return _documentRelationSearchIndex;
        }
    }

    public SearchIndexProvider(IEnumerable<IDocumentComponentDefinition> componentDefinitions)
    {
        // The injected sequence is copied into a list once, giving the read-only collection that
        // DocumentDefinition expects.
        _componentDefinitions = componentDefinitions.ToList();
    }

    public async Task InitializeAsync(DemandsConfiguration config, CancellationToken ct)
    {
        if (_documentSearchIndex == null)
        {
            var definition = SearchEngine
                .DeclareIndex("DocumentSearchIndex")
                .VersionNumber(1)
                .Document(new DocumentDefinition(_componentDefinitions))
                .BuildIndexDefinition();

            // The field is assigned only after SetupIndex completes, so if setup throws, the field
            // stays null and a later call tries again.
            _documentSearchIndex = await GetProvider(config).SetupIndex(definition, ct);
        }
        
        if (_documentRelationSearchIndex == null)
        {
            var definition = SearchEngine
                .DeclareIndex("DocumentRelationSearchIndex")
                .VersionNumber(1)
                .Document(new DocumentRelationDefinition())
                .BuildIndexDefinition();

            _documentRelationSearchIndex = await GetProvider(config).SetupIndex(definition, ct);
        }
    }

    private static SearchEngineProvider GetProvider(DemandsConfiguration config)
    {
        // Matching ignores case, so "PostgreSQL" selects the same provider as "postgresql"; any
        // name other than the two listed throws ArgumentOutOfRangeException.
        return config.SearchEngineConnectionString.Provider.ToLowerInvariant() switch
        {
            "postgresql" => SearchEngine.Providers.GetPostgreSqlProvider(
                config.SearchEngineConnectionString.ConnectionString, options =>
                {
                    // Both configuration flags pass straight through as PostgreSQL options; the
                    // in-memory provider takes none.
                    options.DisableDocumentPatching(config.DisableSearchIndexPatching);
                    options.DisableDocumentsQueue(config.UpdateSearchIndexImmediately);
                }),
            "inmemory" => SearchEngine.Providers.GetInMemoryProvider(),
            _ => throw new ArgumentOutOfRangeException(nameof(config.SearchEngineConnectionString.Provider))
        };
    }
}
