using Demands.Core;
using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search;

/// <summary>
/// The process-wide search indexes: documents and document relations.
/// </summary>
public interface ISearchIndexProvider
{
    ISearchIndex DocumentSearchIndex { get; }
    ISearchIndex DocumentRelationSearchIndex { get; }

    /// <summary>Declares and sets up the indexes with the provider the configuration names.</summary>
    Task InitializeAsync(DemandsConfiguration config, CancellationToken ct);
}
