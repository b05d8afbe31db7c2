/*
 * Asks to download an attachment: AttachmentId names it, and DownloadMode, ForcedDownloadMode and
 * PreviewExtension shape the download. AvailableDownloadModes starts as an empty set, never null.
 */
namespace Demands.Application.View.DTO.Queries;

public class DownloadAttachmentQueryViewDTO : DocumentQueryViewDTO
{
	public Guid AttachmentId { get; set; }

	public string DownloadMode { get; set; }

	public string ForcedDownloadMode { get; set; }

	public string PreviewExtension { get; set; }

	public HashSet<string> AvailableDownloadModes { get; set; } = new();
}
