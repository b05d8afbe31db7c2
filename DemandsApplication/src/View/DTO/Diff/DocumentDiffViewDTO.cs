/*
 * Gathers a document's text as a plain string, its deadline as a diff and one diff for each
 * attachment.
 */
namespace Demands.Application.View.DTO.Diff;

public class DocumentDiffViewDTO : ViewDTO
{
	public string Text { get; set; }

	public DiffViewDTO<DateTime?> Deadline { get; set; }

	public List<AttachmentDiffViewDTO> Attachments { get; set; }
}
