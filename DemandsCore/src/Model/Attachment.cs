namespace Demands.Core.Model;

/// <summary>
/// A file attached to a document (or a task, a message ...). Only the description is kept here;
/// the content lives in the file storage under the same id (see <see cref="AttachmentFile"/>).
/// Two attachments are equal when their ids are.
/// </summary>
public class Attachment : IAttachment
{
    public Guid Id { get; set; }

    public string FileName { get; set; }

    public long FileSize { get; set; }

    /// <summary>SHA-256 of the content; null when not known.</summary>
    public byte[] Hash { get; set; }

    /// <summary>Files found inside an attached e-mail, stored as attachments of their own.</summary>
    public List<Attachment> NestedAttachments { get; set; } = new();

    /// <summary>Lower-case extension with the dot, e.g. ".pdf".</summary>
    public string FileExtension => Path.GetExtension(FileName ?? string.Empty).ToLowerInvariant();

    /// <summary>Whether both have a hash and the hashes are the same, i.e. the same content.</summary>
    public bool EqualsByHash(Attachment other)
        => Hash != null && other?.Hash != null && Hash.AsSpan().SequenceEqual(other.Hash);

    public override bool Equals(object obj) => obj is Attachment other && other.Id == Id;

    public override int GetHashCode() => Id.GetHashCode();

    public override string ToString() => FileName;
}
