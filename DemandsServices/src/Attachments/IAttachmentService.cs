using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Services.Attachments;

/// <summary>Stores and serves attachment files and the files derived from them.</summary>
public interface IAttachmentService
{
    Task<Attachment> GetAttachment(Guid id, CancellationToken ct = default);

    /// <summary>The attachment, or null when no file is stored under the id.</summary>
    Task<Attachment> TryGetAttachment(Guid id, CancellationToken ct = default);

    Task<AttachmentFile> Upload(string fileName, Stream fileStream, CancellationToken ct = default);

    Task<AttachmentFile> Upload(AttachmentFile fileInfo, CancellationToken ct = default);

    /// <summary>The stored file as it is.</summary>
    Task<AttachmentFile> Download(Guid attachmentId, CancellationToken ct);

    /// <summary>The file processed as the options ask (inline PDF, scratches, verification, watermark).</summary>
    Task<AttachmentFile> Download(Attachment attachment, Action<AttachmentDownloadOptionsBuilder> configure, CancellationToken ct = default);

    /// <summary>A file showing the differences between two versions of an attachment.</summary>
    Task<AttachmentFile> DownloadDiff(Document document, Attachment originalAttachment, Attachment changedAttachment, CancellationToken ct = default);
}
