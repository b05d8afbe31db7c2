using Demands.DTO.DocumentDetails;
using Demands.DTO.Employee;

namespace Demands.DTO.Command;

/// <summary>
/// The editable card of a document: its common fields, the document type's own fields (by field
/// name, in the field's API form), the implementors, the approvers added by hand and the receivers.
/// Creating and editing a document both send it.
/// </summary>
public abstract class EditBaseDemandCommandApiDTO : DocumentCommandApiDTO
{
    public DocumentTypeApiDTO DocumentType { get; set; }

    public string Title { get; set; }

    public string Text { get; set; }

    public DateTime? Deadline { get; set; }

    public Dictionary<string, object> CustomFields { get; set; } = new();

    public List<DocumentImplementationApiDTO> Implementors { get; set; } = new();

    public List<DocumentApproverApiDTO> OuterApprovers { get; set; } = new();

    public List<AppointmentApiDTO> Receivers { get; set; } = new();

    /// <summary>The same card as a command of type <typeparamref name="T"/> (the collections are copied).</summary>
    protected T CopyTo<T>() where T : EditBaseDemandCommandApiDTO, new() => new()
    {
        DocumentId = DocumentId,
        ProfileId = ProfileId,
        DocumentType = DocumentType,
        Title = Title,
        Text = Text,
        Deadline = Deadline,
        CustomFields = CustomFields == null ? new() : new(CustomFields),
        Implementors = Implementors == null ? new() : new(Implementors),
        OuterApprovers = OuterApprovers == null ? new() : new(OuterApprovers),
        Receivers = Receivers == null ? new() : new(Receivers),
    };
}
