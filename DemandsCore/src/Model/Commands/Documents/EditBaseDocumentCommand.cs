using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Commands.Documents;

/// <summary>
/// The editable card of a document as a command: common fields, the type's custom fields, the
/// implementors and the approvers added by hand. Creating and editing a document both fill it.
/// </summary>
public abstract class EditBaseDocumentCommand : DocumentCommand
{
    protected EditBaseDocumentCommand()
    {
        CustomFields = new Dictionary<string, object>();
        Implementors = new List<DocumentImplementor>();
        OuterApprovers = new List<DocumentApprover>();
        Receivers = new List<Appointment>();
    }

    public DocumentType DocumentType { get; set; }

    public string Title { get; set; }

    public string Text { get; set; }

    public DateTime? Deadline { get; set; }

    /// <summary>Values of the document type's own fields, by field name.</summary>
    public Dictionary<string, object> CustomFields { get; set; }

    public List<DocumentImplementor> Implementors { get; set; }

    /// <summary>Approvers added by hand, besides those the document type configures.</summary>
    public List<DocumentApprover> OuterApprovers { get; set; }

    public List<Appointment> Receivers { get; set; }
}
