using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Documents;

/// <summary>An announcement sent to whole org units.</summary>
public class MulticastAnnouncement : Document
{
    public const string ReceiversField = "multicastAnnouncementReceivers";

    /// <summary>Org units the announcement is sent to (custom field "multicastAnnouncementReceivers").</summary>
    public List<OrgUnit> ReceiversOrgUnits
        => (CustomFields.GetValueOrDefault(ReceiversField) as IEnumerable<OrgUnit>)?.ToList() ?? new List<OrgUnit>();
}
