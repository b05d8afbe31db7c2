// Stands in for OrgStructure, the client library of the org-structure service, which no package registry serves.
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using OrgStructure.Model;

namespace OrgStructure;

/// <summary>
/// Settings of <see cref="OrgStructureApi"/>: where the organisation comes from, how often it is
/// reloaded, and what is made of each load.
/// </summary>
public class OrgStructureApiConfig
{
    internal string FilePath { get; private set; }
    internal string Host { get; private set; }
    internal Func<Task<string>> AuthorizationSource { get; private set; }
    internal TimeSpan? RefreshTimeout { get; private set; }
    internal IReadOnlyList<IOrganizationViewBuilder> ViewBuilders { get; private set; } = [];
    internal ILogger Logger { get; private set; } = NullLogger.Instance;
    internal List<IOrganizationRefreshedEventHandler> RefreshedHandlers { get; } = new();
    internal Dictionary<Guid, Type> RelationClasses { get; } = new();
    internal bool SearchViewEnabled { get; private set; }

    /// <summary>Reads the organisation from a JSON file (see <c>OrganizationDTO</c> for its shape) on every load.</summary>
    public OrgStructureApiConfig LoadFromFile(string path)
    {
        if (string.IsNullOrWhiteSpace(path))
            throw new ArgumentException("No organisation file given", nameof(path));
        FilePath = path;
        Host = null;
        return this;
    }

    /// <summary>
    /// Reads the organisation from the org-structure service at the address on every load: a GET of
    /// <c>{host}/api/organization</c> answering the same JSON as an organisation file.
    /// </summary>
    public OrgStructureApiConfig ConnectToHost(string host)
    {
        if (string.IsNullOrWhiteSpace(host))
            throw new ArgumentException("No org-structure service address given", nameof(host));
        Host = host;
        FilePath = null;
        return this;
    }

    /// <summary>Where the bearer token for the service comes from; null sends requests without one.</summary>
    public OrgStructureApiConfig SetAuthorizationSource(Func<Task<string>> source)
    {
        AuthorizationSource = source;
        return this;
    }

    /// <summary>Reloads the organisation this long after each load.</summary>
    public OrgStructureApiConfig SetRefreshTimeout(TimeSpan timeout)
    {
        if (timeout <= TimeSpan.Zero)
            throw new ArgumentOutOfRangeException(nameof(timeout), timeout, "The refresh timeout must be positive");
        RefreshTimeout = timeout;
        return this;
    }

    public OrgStructureApiConfig SetViewBuilders(params IOrganizationViewBuilder[] builders)
    {
        ViewBuilders = builders.ToList();
        return this;
    }

    public OrgStructureApiConfig SetLogger(ILogger logger)
    {
        Logger = logger ?? NullLogger.Instance;
        return this;
    }

    public OrgStructureApiConfig OnOrganizationRefreshed(IOrganizationRefreshedEventHandler handler)
    {
        RefreshedHandlers.Add(handler ?? throw new ArgumentNullException(nameof(handler)));
        return this;
    }

    /// <summary>
    /// Loads relations of the type as <typeparamref name="T"/>, made through its
    /// (Guid id, RelationType type, principal, dependent) constructor, with its settable properties
    /// filled from the relation's properties.
    /// </summary>
    public OrgStructureApiConfig RegisterRelation<T>(Guid relationTypeId) where T : Relation
    {
        RelationClasses[relationTypeId] = typeof(T);
        return this;
    }

    /// <summary>Builds the search view (<see cref="Organization.GetSearchView"/>) of every load.</summary>
    public OrgStructureApiConfig EnableSearchView()
    {
        SearchViewEnabled = true;
        return this;
    }
}
