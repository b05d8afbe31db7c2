/*
 * A document type by id, name, category and description.
 */
namespace Demands.Application.View.DTO.DocumentLists;

public class DocumentTypeViewDTO : ViewDTO
{
	public Guid Id { get; set; }

	public string Name { get; set; }

	public string Category { get; set; }

	public string Description { get; set; }
}
