using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model;

/// <summary>
/// An entry of a profile's feed: something happened to a document (a command, a message) that the
/// receiver profile should know about, done by the initiator profile.
/// </summary>
public class ProfileHistoryItem
{
    public ProfileHistoryItem()
    {
    }

    /// <summary>
    /// An entry about the given document: takes its id, number and type, and the route from the
    /// author's unit to the receiving units.
    /// </summary>
    public ProfileHistoryItem(Document document)
    {
        ArgumentNullException.ThrowIfNull(document);

        DocumentId = document.Id;
        Number = document.Number?.ToString();
        DocumentType = document.Type;
        FromOrgUnit = document.AuthorProfile?.Appointment?.OperationOrgUnit;
        ToOrgUnits = document.GetReceiverOrgUnits() ?? new List<OrgUnit>();
    }

    public Guid Id { get; set; } = Guid.NewGuid();

    public Guid DocumentId { get; set; }

    public DateTime Date { get; set; }

    /// <summary>Document number as shown to users.</summary>
    public string Number { get; set; }

    /// <summary>Second line of the entry; when null, the route "from -> to" is shown instead.</summary>
    public string Subtitle { get; set; }

    /// <summary>What happened: the command name, or a fixed word such as "SendDiscussionMessage".</summary>
    public string Type { get; set; }

    public DocumentType DocumentType { get; set; }

    /// <summary>Null for entries stored before read marks existed; those count as read.</summary>
    public bool? IsRead { get; set; }

    /// <summary>The document history item that caused the entry, when it came from a command.</summary>
    public DocumentHistoryItem DocumentHistoryItem { get; set; }

    public Profile Initiator { get; set; }
    public Profile Receiver { get; set; }

    public OrgUnit FromOrgUnit { get; set; }
    public List<OrgUnit> ToOrgUnits { get; set; } = new();

    public override string ToString() => $"{Date:g} {Type} {Number}";
}
