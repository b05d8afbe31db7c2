using Demands.Core.Model.Organization;

namespace Demands.Core.Model;

/// <summary>
/// The handwritten marks one employee made on a document (its pages and its attachments). A list
/// is private to its author until published.
/// </summary>
public class ScratchList : Entity
{
    public ScratchList()
    {
        Id = Guid.NewGuid();
    }

    public Employee Author { get; set; }

    public DateTime CreateTime { get; set; }

    /// <summary>Null while the list is not published.</summary>
    public DateTime? PublishTime { get; set; }

    public bool IsPublished => PublishTime.HasValue;

    public List<Scratch> Scratches { get; set; } = new();

    /// <summary>Marks drawn on the document itself (the resolution sheet).</summary>
    public List<Scratch> GetDocumentScratches()
        => Scratches.Where(x => x.Target == ScratchTarget.Resolution).ToList();

    /// <summary>Marks drawn on the attachment with the given id.</summary>
    public List<Scratch> GetAttachmentScratches(Guid attachmentId)
        => Scratches.Where(x => x.Target == ScratchTarget.Attachment && x.Attachment?.Id == attachmentId).ToList();
}
