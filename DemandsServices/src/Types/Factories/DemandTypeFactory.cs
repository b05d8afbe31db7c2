/*
 * Describes the demand document type for any document model class. ConfigureType fills in the
 * type's names, flags and approval stages, and ConfigureActions adds the action classes to an
 * action builder. The non-generic subclass fixes the model to Document.
 */
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Types.Factories;

/// <summary>
/// The demand (служебная записка): the author's memo that his chief and the outer approvers
/// approve, then its receivers approve and implement, handing work on to responsibles. Documents
/// of unknown type read from old data are taken as demands.
/// </summary>
public abstract class DemandTypeFactory<TDocument> : DocumentTypeFactory<TDocument> where TDocument : Document, new()
{
    /// <summary>
    /// Each closed generic form has its own copy of this static field, but every copy holds the
    /// same value, so all demand factories report one type id.
    /// </summary>
    public static readonly Guid DocumentTypeId = new("3c7b0e8a-6a51-4f1e-9d2a-1b0f5c4e7d10");

    protected DemandTypeFactory(DocumentTypeActionListBuilder actions, DocumentTypeTriggerListBuilder triggers)
        : base(actions, triggers)
    {
    }

    /// <summary>
    /// Subclasses inherit this id unless they override TypeId again.
    /// </summary>
    public override Guid TypeId => DocumentTypeId;

    protected override void ConfigureType(DocumentType type)
    {
        type.Name = "Служебная записка";
        type.ShortName = "СЗ";
        type.Description = "Внутренний документ: согласование, поручение и исполнение";
        type.Category = "Внутренние документы";
        // The lambda ignores its argument and reads ShortName when it is called, so a later change
        // to ShortName also changes the hint.
        type.GetDocumentTypeHint = _ => type.ShortName;
        type.AllowImplementation = true;
        type.HasResolution = true;
        type.CanGetVerifiedDocument = true;
        type.AllowCoauthorDiscussion = true;
        type.AllowResponsiblesDiscussion = true;
        type.AutoImplementBehavior = AutoImplementBehavior.Optional;
        // A new list is made on each call, with the stages in the order they are listed.
        type.ApprovementWorkflow = new List<string>
        {
            Document.ApprovementPurposes.InnerChiefApproving,
            Document.ApprovementPurposes.OuterApproving,
            Document.ApprovementPurposes.ReceiverApproving
        };
    }

    protected override void ConfigureActions(DocumentTypeActionListBuilder actions)
    {
        // Add replaces an earlier action with the same command type, so if two of these classes
        // share one, only the later stays. Each action comes from the container, or is created
        // with its services through ActivatorUtilities.
        actions
            .Add<CreateDocumentAction>()
            .Add<EditDocumentAction>()
            .Add<DeleteDocumentAction>()
            .Add<SendToApprovementDocumentAction>()
            .Add<AcceptDocumentAction>()
            .Add<RejectDocumentAction>()
            .Add<DelegateSignDocumentAction>()
            .Add<EscalateSignDocumentAction>()
            .Add<RevokeDocumentAction>()
            .Add<TakeInWorkDocumentAction>()
            .Add<SetResponsiblesDocumentAction>()
            .Add<MarkAsReadyForImplementDocumentAction>()
            .Add<ImplementDocumentAction>()
            .Add<RefuseToImplementDocumentAction>()
            .Add<ReturnToWorkDocumentAction>()
            .Add<RevokeImplementationSlotDocumentAction>()
            .Add<TakeInWorkResponsibilityDocumentAction>()
            .Add<RefuseToImplementResponsibilityDocumentAction>()
            .Add<ReturnToWorkResponsibilityDocumentAction>()
            .Add<RevertRejectDocumentAction>()
            .Add<AddReceiversDocumentAction>()
            .Add<EditImplementationSlotDocumentAction>()
            .Add<SetOneselfImplementorDocumentAction>()
            .Add<SetControllersDocumentAction>()
            .Add<SetDeadlineDocumentAction>()
            .Add<SendToAcquaintanceDocumentAction>()
            .Add<AcquaintanceWithDocumentAction>()
            .Add<RevokeAcquaintanceDocumentAction>()
            .Add<SetScratchListDocumentAction>()
            .Add<AddAttachmentsDocumentAction>();
    }
}

/// <summary>The demand over the plain document model.</summary>
public class DemandTypeFactory : DemandTypeFactory<Document>
{
    /// <summary>
    /// Shares its name with the generic class, which C# allows because the two differ in
    /// type-parameter count.
    /// </summary>
    public DemandTypeFactory(DocumentTypeActionListBuilder actions, DocumentTypeTriggerListBuilder triggers)
        : base(actions, triggers)
    {
    }
}
