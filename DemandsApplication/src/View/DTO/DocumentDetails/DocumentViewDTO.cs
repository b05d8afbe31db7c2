/*
 * The main view of one document: identity, number, title and text, state as a plain string,
 * creation date and optional deadline, security classification with its number, a linked request
 * as a DocumentInfoViewDTO, receiving org units, author, type, attachments, custom fields and
 * acquaintance distribution.
 */
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Signatures;

namespace Demands.Application.View.DTO.DocumentDetails;

public class DocumentViewDTO : ViewDTO
{
	public Guid Id { get; set; }

	public string Number { get; set; }

	public string Title { get; set; }

	public string Text { get; set; }

	public string State { get; set; }

	/// <summary>
	/// Nullable, unlike CreateDate; DocumentDiffViewDTO diffs a value of this same DateTime? type.
	/// </summary>
	public DateTime? Deadline { get; set; }

	public DateTime CreateDate { get; set; }

	public EnumValueViewDTO SecurityClassification { get; set; }

	public string SecurityClassificationNumber { get; set; }

	public DocumentInfoViewDTO Request { get; set; }

	public List<string> ReceiversOrgUnits { get; set; }

	public AppointmentViewDTO Author { get; set; }

	public DocumentTypeViewDTO DocumentType { get; set; }

	public List<AttachmentViewDTO> Attachments { get; set; }

	public Dictionary<string, object> CustomFields { get; set; }

	public AcquaintanceDistributionViewDTO AcquaintanceDistribution { get; set; }
}
