namespace Demands.DTO.DocumentDetails;

/// <summary>
/// Which document to download as its printed form (PDF).
/// </summary>
public class DownloadDocumentApiDTO : ApiDTO
{
    public Guid DocumentId { get; set; }
}
