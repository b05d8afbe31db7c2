using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Discussion;

/// <summary>
/// A message in a document's discussion: text and attachments from a sender profile to receivers,
/// optionally quoting an earlier message. A deleted message keeps its place (DeleteTime is set).
/// </summary>
public class DiscussionMessage
{
    public DiscussionMessage()
    {
        Id = Guid.NewGuid();
        Receivers = new List<DiscussionMessageReceiver>();
        Readouts = new List<DiscussionMessageReadout>();
        Attachments = new List<Attachment>();
    }

    public Guid Id { get; set; }

    public Guid DocumentId { get; set; }

    public string Text { get; set; }

    public DateTime CreateTime { get; set; }

    /// <summary>Null until the first edit.</summary>
    public DateTime? UpdateTime { get; set; }

    /// <summary>Null while the message is not deleted.</summary>
    public DateTime? DeleteTime { get; set; }

    public Profile SenderProfile { get; set; }

    public List<DiscussionMessageReceiver> Receivers { get; set; }

    public List<DiscussionMessageReadout> Readouts { get; set; }

    public List<Attachment> Attachments { get; set; }

    /// <summary>The message this one answers.</summary>
    public DiscussionMessage Quote { get; set; }

    /// <summary>Whether anyone besides the sender has read the message.</summary>
    public bool IsRead() => Readouts.Any(x => x.ReaderProfile?.RealEmployee?.Id != SenderProfile?.RealEmployee?.Id);

    /// <summary>Whether the employee has read the message (the sender always has).</summary>
    public bool IsReadBy(Employee employee) =>
        employee != null && (SenderProfile?.RealEmployee?.Id == employee.Id || Readouts.Any(x => x.ReaderProfile?.RealEmployee?.Id == employee.Id));
}
