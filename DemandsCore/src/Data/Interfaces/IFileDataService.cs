using Demands.Core.Model;

namespace Demands.Core.Data.Interfaces;

/// <summary>
/// Where attachment files are kept.
/// </summary>
public interface IFileDataService
{
    Task Upload(AttachmentFile file, CancellationToken ct);
    /// <summary>Stores a derived file (an inline or diff rendering) that can be rebuilt when lost.</summary>
    Task CacheUpload(AttachmentFile file, CancellationToken ct);
    /// <summary>The file, or null when there is none.</summary>
    Task<AttachmentFile> Download(Guid fileId, CancellationToken ct);
    /// <summary>A copy of the file under a new id.</summary>
    Task<AttachmentFile> Copy(Guid fileId, CancellationToken ct = default);
    Task MarkAsDeleted(Guid fileId, CancellationToken ct = default);
}
