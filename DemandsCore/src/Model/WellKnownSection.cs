namespace Demands.Core.Model;

/// <summary>
/// Sections and tabs every user has, by their fixed ids.
/// </summary>
public static class WellKnownSection
{
    /// <summary>The section with all documents of the user.</summary>
    public static class All
    {
        public static readonly Guid AllDocumentsTabId = new("ee25a746-8ebf-48b2-a857-f93e28ef5639");
    }

    /// <summary>The section with the user's profile history (notifications).</summary>
    public static class ProfileHistory
    {
        public static readonly Guid Id = new("c823a324-f3e0-489d-bb84-ff15eaa769e7");
        public static readonly Guid UnreadHistoryTabId = new("bc56da23-cc8c-4ba6-8832-93e761cbd64f");
    }
}
