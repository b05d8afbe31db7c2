using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Types.Factories;

/// <summary>
/// The errand (поручение): a document that gives tasks to responsibles and is implemented through
/// its implementation slots. Its author sends it to its receivers; a receiver who accepts it gets
/// its implementation, hands work on to responsibles (the task fields taskResponsibles and
/// taskAutoImplement are the shared custom fields) and marks it implemented.
/// </summary>
public abstract class ErrandTypeFactory<TDocument> : DocumentTypeFactory<TDocument> where TDocument : Errand, new()
{
    public static readonly Guid DocumentTypeId = new("3c7b0e8a-6a51-4f1e-9d2a-1b0f5c4e7d11");

    protected ErrandTypeFactory(DocumentTypeActionListBuilder actions, DocumentTypeTriggerListBuilder triggers)
        : base(actions, triggers)
    {
    }

    public override Guid TypeId => DocumentTypeId;

    protected override void ConfigureType(DocumentType type)
    {
        type.Name = "Поручение";
        type.ShortName = "ПР";
        type.Description = "Поручение исполнителям: исполнение и отметка о выполнении";
        type.Category = "Внутренние документы";
        type.GetDocumentTypeHint = _ => type.ShortName;
        type.AllowImplementation = true;
        type.AutoImplementBehavior = AutoImplementBehavior.Optional;
        type.ApprovementWorkflow = new List<string>
        {
            Document.ApprovementPurposes.InnerChiefApproving,
            Document.ApprovementPurposes.OuterApproving,
            Document.ApprovementPurposes.ReceiverApproving
        };
    }

    protected override void ConfigureActions(DocumentTypeActionListBuilder actions)
    {
        actions
            .Add<CreateDocumentAction>()
            .Add<EditDocumentAction>()
            .Add<SendToApprovementDocumentAction>()
            .Add<AcceptDocumentAction>()
            .Add<SetResponsiblesDocumentAction>()
            .Add<ImplementDocumentAction>();
    }
}

/// <summary>The errand over its own document model.</summary>
public class ErrandTypeFactory : ErrandTypeFactory<Errand>
{
    public ErrandTypeFactory(DocumentTypeActionListBuilder actions, DocumentTypeTriggerListBuilder triggers)
        : base(actions, triggers)
    {
    }
}
