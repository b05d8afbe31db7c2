using System.Security.Cryptography;

namespace Demands.Core.Model;

/// <summary>
/// A file with its content, as it goes to and from the file storage. Disposing it closes the
/// content stream.
/// </summary>
public class AttachmentFile : IAttachment, IAsyncDisposable
{
    public AttachmentFile()
    {
    }

    /// <summary>A new file (new id) with the given name and content.</summary>
    public AttachmentFile(string fileName, Stream fileStream) : this(Guid.NewGuid(), fileName, fileStream)
    {
    }

    public AttachmentFile(Guid id, string fileName, Stream fileStream)
    {
        Id = id;
        FileName = fileName;
        FileStream = fileStream;
    }

    public Guid Id { get; set; }

    public string FileName { get; set; }

    public Stream FileStream { get; set; }

    /// <summary>SHA-256 of the content; null until computed or given by the storage.</summary>
    public byte[] FileHash { get; set; }

    /// <summary>Length of the content; 0 when there is none or the stream cannot tell.</summary>
    public long FileSize => FileStream is { CanSeek: true } ? FileStream.Length : 0;

    /// <summary>Computes <see cref="FileHash"/> from the whole content and rewinds the stream.</summary>
    public void ComputeHash()
    {
        if (FileStream == null)
        {
            FileHash = null;
            return;
        }
        if (FileStream.CanSeek)
            FileStream.Seek(0, SeekOrigin.Begin);
        using (var sha = SHA256.Create())
            FileHash = sha.ComputeHash(FileStream);
        if (FileStream.CanSeek)
            FileStream.Seek(0, SeekOrigin.Begin);
    }

    /// <summary>The description of this file as an attachment (same id, name, size and hash).</summary>
    public Attachment ToAttachment() => new()
    {
        Id = Id,
        FileName = FileName,
        FileSize = FileSize,
        Hash = FileHash
    };

    public ValueTask DisposeAsync() => FileStream?.DisposeAsync() ?? ValueTask.CompletedTask;

    public override string ToString() => FileName;
}
