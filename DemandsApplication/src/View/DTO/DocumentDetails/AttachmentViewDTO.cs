/*
 * An attachment by id, name and extension; SameDocumentAttachment nests another AttachmentViewDTO,
 * so instances can form a chain.
 */
namespace Demands.Application.View.DTO.DocumentDetails;

public class AttachmentViewDTO : ViewDTO
{
	public Guid Id { get; set; }

	public string Name { get; set; }

	public string Extension { get; set; }

	public AttachmentViewDTO SameDocumentAttachment { get; set; }
}
