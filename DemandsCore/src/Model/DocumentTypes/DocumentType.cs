using Demands.Common;
using Demands.Core.CommandPattern;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.DocumentTypeConfigurations;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.Exceptions;
using Newtonsoft.Json;

namespace Demands.Core.Model.DocumentTypes;

/// <summary>
/// A kind of document (demand, order, errand ...): its names, the model class its documents are
/// made of, what can be done with its documents (actions per command type, triggers after
/// actions) and its settings. Types are built by factories in code at start and then take the
/// stored administrator settings (<see cref="ApplyConfiguration"/>). Its JSON carries only what the
/// clients read of a type (id, name, category, description): the other members are code.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class DocumentType
{
    private readonly Dictionary<Type, List<IDocumentTrigger>> _triggersBySource = new();

    [JsonProperty]
    public Guid Id { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    public string ShortName { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    /// <summary>Group of types shown together when creating a document.</summary>
    [JsonProperty]
    public string Category { get; set; }

    /// <summary>Model class of the documents, a subclass of <see cref="Document"/>.</summary>
    public Type ModelType { get; set; }

    /// <summary>Creates an empty document of <see cref="ModelType"/>; no id, type or author yet.</summary>
    public Func<Document> CreateEmptyDocument { get; set; }

    /// <summary>Short hint shown under a document of this type in lists.</summary>
    public Func<Document, string> GetDocumentTypeHint { get; set; }

    /// <summary>
    /// Ids (document types, org scopes) whose viewers may also view documents of this type: a
    /// profile that can view any of them can view this type too.
    /// </summary>
    public List<Guid> ViewScope { get; set; } = new();

    /// <summary>Part implementations that apply to <see cref="ModelType"/>.</summary>
    public DocumentTypePartProvider Parts { get; set; }

    /// <summary>Order of approvement slot purposes; slots are shown and signed in this order.</summary>
    public List<string> ApprovementWorkflow { get; set; } = new();

    /// <summary>Actions registered for the type, in registration order.</summary>
    public List<IDocumentAction> Actions { get; } = new();

    /// <summary>The action that handles each command type.</summary>
    public Dictionary<Type, IDocumentAction> CommandTypeActionMap { get; } = new();

    public bool AllowImplementation { get; set; }

    /// <summary>When true, an implementation slot may be delegated to one responsible only.</summary>
    public bool DisableMultipleImplementationDelegation { get; set; }

    public AutoImplementBehavior AutoImplementBehavior { get; set; }

    /// <summary>Whether a verified copy (with the signature stamp sheet) may be downloaded.</summary>
    public bool CanGetVerifiedDocument { get; set; }

    /// <summary>Whether documents of the type carry a resolution.</summary>
    public bool HasResolution { get; set; }

    public bool AllowCoauthorDiscussion { get; set; }

    public bool AllowResponsiblesDiscussion { get; set; }

    /// <summary>Notifications about documents of this type are marked as needing attention.</summary>
    public bool IncreaseAttentionToNotifications { get; set; }

    /// <summary>Default discussion notifications when an employee has not chosen any.</summary>
    public DiscussionNotificationBehavior DiscussionNotificationBehavior { get; set; }

    public DiscussionMessageReceiverScope DiscussionMessageReceiverScope { get; set; }

    /// <summary>
    /// Chooses the inner chief approver of a document; when not set, it is the boss of the
    /// author's org unit (operation org unit for internal documents), unless the author is that
    /// boss.
    /// </summary>
    public Func<Document, Appointment> DefaultInnerChiefApprover { get; set; }

    /// <summary>Action that creates a document (handles <see cref="CreateDocumentCommand"/>).</summary>
    public IDocumentAction CreateAction => CommandTypeActionMap.GetValueOrDefault(typeof(CreateDocumentCommand));

    /// <summary>Action that edits a document (handles <see cref="EditDocumentCommand"/>).</summary>
    public IDocumentAction EditAction => CommandTypeActionMap.GetValueOrDefault(typeof(EditDocumentCommand));

    /// <summary>Registers an action; it replaces an earlier action of the same command type.</summary>
    public void AddAction(IDocumentAction action)
    {
        if (CommandTypeActionMap.TryGetValue(action.CommandType, out var previous))
            Actions.Remove(previous);
        Actions.Add(action);
        CommandTypeActionMap[action.CommandType] = action;
    }

    /// <summary>Registers a trigger that runs after actions or triggers of the given type.</summary>
    public void AddTrigger(Type sourceType, IDocumentTrigger trigger)
    {
        if (!_triggersBySource.TryGetValue(sourceType, out var triggers))
            _triggersBySource[sourceType] = triggers = new List<IDocumentTrigger>();
        triggers.Add(trigger);
    }

    public IDocumentAction GetActionFor(IDocumentCommand command)
        => command == null ? null : CommandTypeActionMap.GetValueOrDefault(command.GetType());

    /// <summary>
    /// Actions the profile can execute on the document now. The client application is not a
    /// filter of its own: every action is offered in every application.
    /// </summary>
    public List<IDocumentAction> GetActionsFor(Document document, Profile profile, WellKnownApplication? application)
        => Actions.Where(x => x.CanExecute(document, profile)).ToList();

    /// <summary>Triggers to run after the action, in registration order (those of its base types included).</summary>
    public List<IDocumentTrigger> GetTriggersFor(IDocumentAction action) => GetTriggersFor(action?.GetType());

    /// <summary>Triggers to run after the trigger, in registration order.</summary>
    public List<IDocumentTrigger> GetTriggersFor(IDocumentTrigger trigger) => GetTriggersFor(trigger?.GetType());

    private List<IDocumentTrigger> GetTriggersFor(Type sourceType)
    {
        if (sourceType == null)
            return new List<IDocumentTrigger>();
        return _triggersBySource
            .Where(x => x.Key.IsAssignableFrom(sourceType))
            .SelectMany(x => x.Value)
            .ToList();
    }

    public Appointment GetDefaultInnerChiefApprover(Document document)
    {
        if (DefaultInnerChiefApprover != null)
            return DefaultInnerChiefApprover(document);

        var author = document.AuthorProfile?.Appointment;
        if (author == null)
            return null;
        var orgUnit = document.IsInternal() ? author.OperationOrgUnit : author.OrgUnit;
        var boss = orgUnit?.BossAppointment;
        return boss == author ? null : boss;
    }

    /// <summary>A new draft of this type, authored by the profile; no rights are checked.</summary>
    public Document CreateDraft(Profile profile) => CreateDraft(profile, Guid.NewGuid());

    public Document CreateDraft(Profile profile, Guid documentId)
    {
        var document = CreateEmptyDocument();
        document.Id = documentId;
        document.Type = this;
        document.AuthorProfile = profile;
        document.State = DocumentState.Draft;
        document.CreateDate = SystemTime.Now;
        return document;
    }

    /// <summary>A new draft, after checking that the profile may create documents of this type.</summary>
    public Document SafeCreateDraft(Profile profile) => SafeCreateDraft(profile, Guid.NewGuid());

    public Document SafeCreateDraft(Profile profile, Guid documentId)
    {
        var draft = CreateDraft(profile, documentId);
        if (CreateAction == null || !CreateAction.CanExecute(draft, profile))
            throw new ForbiddenException($"Профиль {profile?.Id} не может создавать документы вида '{Name}'");
        return draft;
    }

    /// <summary>Whether the profile may create documents of this type: the create action allows it on a fresh draft.</summary>
    public bool CanCreateDocument(Profile profile)
        => CreateAction != null && CreateAction.CanExecute(CreateDraft(profile), profile);

    /// <summary>Takes the administrator's settings; unset names keep the names given in code.</summary>
    public void ApplyConfiguration(DocumentTypeConfiguration configuration)
    {
        if (configuration == null)
            return;
        if (!string.IsNullOrWhiteSpace(configuration.Name))
            Name = configuration.Name;
        if (!string.IsNullOrWhiteSpace(configuration.ShortName))
            ShortName = configuration.ShortName;
        DiscussionMessageReceiverScope = configuration.DiscussionMessageReceiverScope;
    }

    public override string ToString() => Name ?? Id.ToString();
}
