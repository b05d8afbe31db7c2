// Stand-in for OnlineStorage: the storage of one application's files.
namespace OnlineStorage;

public interface IOnlineStorage
{
    /// <summary>Stores the content under the file's id, replacing what was stored under it.</summary>
    Task<UploadFileResult> UploadFile(FileContentStream file, CancellationToken ct = default);

    /// <summary>The file, or null when nothing is stored under the id.</summary>
    Task<FileContentStream> DownloadFile(Guid id, CancellationToken ct = default);

    Task DeleteFile(Guid id, CancellationToken ct = default);
}
