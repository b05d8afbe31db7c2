// Stand-in for OnlineStorage: what the storage answers to an upload.
namespace OnlineStorage;

public class UploadFileResult
{
    public Guid Id { get; set; }

    /// <summary>SHA-256 of the stored content.</summary>
    public byte[] SHA256 { get; set; }

    public long Size { get; set; }
}
