/*
 * A short document reference: id, title, type id, number, and custom fields keyed by string with
 * untyped values.
 */
namespace Demands.Application.View.DTO.DocumentDetails;

public class DocumentInfoViewDTO : ViewDTO
{
	public Guid Id { get; set; }

	public string Title { get; set; }

	public Guid TypeId { get; set; }

	public string Number { get; set; }

	public Dictionary<string, object> CustomFields { get; set; }
}
