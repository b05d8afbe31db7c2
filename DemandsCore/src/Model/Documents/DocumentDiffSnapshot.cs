namespace Demands.Core.Model.Documents;

/// <summary>
/// An earlier state of a document, kept when it went back for correction, so that the
/// participants who saw that state can be shown what changed since.
/// </summary>
public class DocumentDiffSnapshot
{
    public Guid Id { get; set; } = Guid.NewGuid();

    /// <summary>Grows by one with each snapshot of the document.</summary>
    public int Version { get; set; }

    public DateTime Time { get; set; }

    public string Text { get; set; }

    public DateTime? Deadline { get; set; }

    public List<Attachment> Attachments { get; set; } = new();

    /// <summary>The snapshot's attachments, with the files found inside attached e-mails when nested is true.</summary>
    public List<Attachment> GetAllAttachments(bool nested = false)
        => nested
            ? Attachments.Concat(Attachments.SelectMany(x => x.NestedAttachments ?? new List<Attachment>())).ToList()
            : Attachments.ToList();
}
