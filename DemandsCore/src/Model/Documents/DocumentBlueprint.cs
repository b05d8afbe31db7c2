using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Documents;

/// <summary>
/// The filled-in content of a document to create again and again (see <see cref="PeriodicDocument"/>):
/// what an edit command of a new document of the type would carry.
/// </summary>
public class DocumentBlueprint
{
    public Guid Id { get; set; } = Guid.NewGuid();

    public Guid DocumentTypeId { get; set; }

    public string Title { get; set; }

    public string Text { get; set; }

    public DateTime? Deadline { get; set; }

    public SecurityClassification SecurityClassification { get; set; }

    public DocumentAccessBehavior AccessBehavior { get; set; }

    public Dictionary<string, object> CustomFields { get; set; } = new();

    public List<Attachment> Attachments { get; set; } = new();

    public DocumentApprover InnerChiefApprover { get; set; }

    public List<DocumentApprover> InnerEmployeeApprovers { get; set; } = new();

    public List<DocumentApprover> OuterApprovers { get; set; } = new();

    public DocumentApprover Ratifier { get; set; }

    public List<DocumentApprover> Receivers { get; set; } = new();

    public List<DocumentImplementor> Implementors { get; set; } = new();

    /// <summary>The request each created document answers; null for none.</summary>
    public DocumentInfo Request { get; set; }

    public AcquaintanceDistribution AcquaintanceDistribution { get; set; } = new();

    /// <summary>
    /// A copy that can be changed without touching this blueprint: lists, approvers, implementors
    /// and their tasks are copied; org structure objects and attachments are shared.
    /// </summary>
    public DocumentBlueprint DeepClone()
    {
        var clone = (DocumentBlueprint)MemberwiseClone();
        clone.CustomFields = new Dictionary<string, object>(CustomFields);
        clone.Attachments = Attachments.ToList();
        clone.InnerChiefApprover = Clone(InnerChiefApprover);
        clone.InnerEmployeeApprovers = InnerEmployeeApprovers.Select(Clone).ToList();
        clone.OuterApprovers = OuterApprovers.Select(Clone).ToList();
        clone.Ratifier = Clone(Ratifier);
        clone.Receivers = Receivers.Select(Clone).ToList();
        clone.Implementors = Implementors.Select(Clone).ToList();
        return clone;
    }

    private static DocumentApprover Clone(DocumentApprover approver) => approver == null ? null : new DocumentApprover
    {
        Appointment = approver.Appointment,
        Purpose = approver.Purpose,
        Order = approver.Order,
        IsReadOnly = approver.IsReadOnly,
        IsOrderReadOnly = approver.IsOrderReadOnly
    };

    private static DocumentImplementor Clone(DocumentImplementor implementor) => new()
    {
        Id = implementor.Id,
        Appointment = implementor.Appointment,
        Purpose = implementor.Purpose,
        Deadline = implementor.Deadline,
        Controllers = implementor.Controllers?.ToList() ?? new(),
        Verifier = implementor.Verifier,
        VerifierResponsible = implementor.VerifierResponsible,
        Task = implementor.Task == null ? null : new ImplementationTask
        {
            Id = implementor.Task.Id,
            Number = implementor.Task.Number,
            Title = implementor.Task.Title,
            Text = implementor.Task.Text,
            Deadline = implementor.Task.Deadline,
            Attachments = implementor.Task.Attachments?.ToList() ?? new()
        }
    };

    /// <summary>An edit command that fills the document with the blueprint's content, run as the profile.</summary>
    public EditDocumentCommand ToEditCommand(Document document, Profile profile) => new()
    {
        Id = Guid.NewGuid(),
        Document = document,
        Profile = profile,
        DocumentType = document.Type,
        Title = Title,
        Text = Text,
        Deadline = Deadline,
        CustomFields = new Dictionary<string, object>(CustomFields),
        Implementors = Implementors.ToList(),
        OuterApprovers = OuterApprovers.ToList(),
        Receivers = Receivers.Select(x => x.Appointment).Where(x => x != null).ToList(),
        Request = Request
    };
}
