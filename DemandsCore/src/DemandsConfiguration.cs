using Demands.Core.Configuration;

namespace Demands.Core;

/// <summary>
/// The main settings of the application, bound from the top level of the configuration.
/// </summary>
public class DemandsConfiguration
{
    /// <summary>Database of the application; its provider selects the storage module.</summary>
    public ConnectionStringConfiguration DemandsConnectionString { get; set; } = new();

    /// <summary>Database of the search index ("postgresql" or "inmemory").</summary>
    public ConnectionStringConfiguration SearchEngineConnectionString { get; set; } = new();

    /// <summary>Public address of the application; when set, requests for other hosts are refused.</summary>
    public string BaseUrl { get; set; }

    /// <summary>Whether the Host header of requests is checked against <see cref="BaseUrl"/> (outside development).</summary>
    public bool EnableCheckingHostHeader { get; set; }

    /// <summary>Marks a test installation; reported to clients.</summary>
    public bool TestMode { get; set; }

    /// <summary>Roles every signed-in user has.</summary>
    public List<string> DefaultRoles { get; set; } = new();

    /// <summary>Document types created at start; all when not set.</summary>
    public List<Guid> DocumentTypeIds { get; set; }

    /// <summary>Longest time, in milliseconds, a file conversion may take.</summary>
    public int FileConversionTimeout { get; set; } = 120000;

    /// <summary>Comments offered when sending a document for acquaintance.</summary>
    public List<string> AcquaintanceSuggestedComments { get; set; } = new();

    /// <summary>When true, the search index is updated inside the request that changed the documents.</summary>
    public bool UpdateSearchIndexInWebRequestScope { get; set; }

    /// <summary>When true, the search engine indexes documents at once instead of queueing them.</summary>
    public bool UpdateSearchIndexImmediately { get; set; }

    /// <summary>When true, the search engine does not patch stored documents.</summary>
    public bool DisableSearchIndexPatching { get; set; }

    /// <summary>Link to a password reset; {0} is the user id, {1} the token.</summary>
    public string ResetPasswordUrlFormat { get; set; }

    /// <summary>Replaces <see cref="ResetPasswordUrlFormat"/> when set.</summary>
    public string OverrideResetPasswordUrlFormat { get; set; }

    /// <summary>Link to confirm a registration; {0} is the user id, {1} the token.</summary>
    public string ConfirmRegistrationUrlFormat { get; set; }

    /// <summary>Replaces <see cref="ConfirmRegistrationUrlFormat"/> when set.</summary>
    public string OverrideConfirmRegistrationUrlFormat { get; set; }

    /// <summary>Link to a history item of a profile; {0} is the profile id, {1} the item id, {2} the document id.</summary>
    public string ProfileHistoryUrlFormat { get; set; }

    /// <summary>Link to a saved search; {0} is its alias.</summary>
    public string SearchAliasUrlFormat { get; set; }

    /// <summary>Link to the discussion of a document.</summary>
    public string DiscussionUrlFormat { get; set; }
}
