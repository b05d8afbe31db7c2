using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Documents;

/// <summary>An announcement sent to whole org units.</summary>
public class MulticastAnnouncement : Document
{
    public const string ReceiversField = "multicastAnnouncementReceivers";

    public const string ImportantField = "multicastAnnouncementImportant";

    /// <summary>Org units the announcement is sent to (custom field "multicastAnnouncementReceivers").</summary>
    public List<OrgUnit> ReceiversOrgUnits
        => (CustomFields.GetValueOrDefault(ReceiversField) as IEnumerable<OrgUnit>)?.ToList() ?? new List<OrgUnit>();

    /// <summary>Sent as an important notice (custom field "multicastAnnouncementImportant").</summary>
    public bool IsImportant => CustomFields.GetValueOrDefault(ImportantField) is true;
}
