using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents;

/// <summary>
/// A command that edits a document's own fields and who approves and receives it. CustomFields
/// holds the values of the fields the document type adds, by field name, typed per the document
/// type when bound.
/// </summary>
public abstract class EditBaseDocumentCommandViewDTO<TCommand> : DocumentCommandViewDTO<TCommand>
	where TCommand : EditBaseDocumentCommand
{
	/// <summary>The document's type; the binder reads its id to type the custom fields.</summary>
	public DocumentTypeViewDTO DocumentType { get; set; }

	public string Title { get; set; }

	public string Text { get; set; }

	public DateTime? Deadline { get; set; }

	public Dictionary<string, object> CustomFields { get; set; } = new();

	public List<EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO> OuterApprovers { get; set; } = new();

	public List<EditBaseDocumentCommandViewDTO.DocumentApproverViewDTO> Receivers { get; set; } = new();
}

/// <summary>Types shared by the document edit commands.</summary>
public static class EditBaseDocumentCommandViewDTO
{
	/// <summary>One approver of the document's route as the edit form shows it.</summary>
	public class DocumentApproverViewDTO : ViewDTO
	{
		public AppointmentViewDTO Appointment { get; set; }

		public string Purpose { get; set; }

		public int Order { get; set; }

		public bool IsReadOnly { get; set; }

		public bool IsOrderReadOnly { get; set; }
	}
}
