using Demands.Common;
using Demands.Core.CommandPattern;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;

namespace Demands.Core.Model.Documents;

/// <summary>
/// A document with its whole workflow: the text and attachments, the signature slots
/// (approvement, implementation, acquaintance, empowerment, verification), implementation tasks,
/// scratch lists, pending command drafts and change snapshots. It is stored as one JSON value.
/// Document types derive their own model classes from it.
///
/// Holders: the ids of the appointments for whom a document (or one of its values, e.g. a
/// deadline) is relevant; search tokens carry them so every user sees only his own values.
/// </summary>
public class Document
{
    /// <summary>Slot purposes of <see cref="ApprovementSlot"/>s, set when the slots are added.</summary>
    public static class ApprovementPurposes
    {
        public const string InnerEmployeeApproving = "InnerEmployeeApproving";
        public const string InnerChiefApproving = "InnerChiefApproving";
        public const string OuterApproving = "OuterApproving";
        public const string ReceiverApproving = "ReceiverApproving";
        public const string Ratification = "Ratification";
    }

    /// <summary>Days between the pre-deadline (the warning that a deadline is near) and the deadline.</summary>
    public const int PredeadlineDays = 3;

    public Guid Id { get; set; }

    public DocumentNumber Number { get; set; }

    /// <summary>
    /// Sort key of the number: year, month, then sequence, so "2412.7" sorts after "2411.300" and
    /// before "2412.10". 0 without a number.
    /// </summary>
    public long GetNumberSortOrder()
    {
        if (Number == null || Number.Prefix.Length < 2)
            return 0;
        var yearMonth = int.Parse(Number.Prefix[..2]) * 100 + (Number.Prefix.Length > 2 ? int.Parse(Number.Prefix[2..]) : 0);
        return yearMonth * 1_000_000L + Number.Value;
    }

    public string Title { get; set; }

    public string Text { get; set; }

    public DocumentState State { get; set; }

    public DocumentType Type { get; set; }

    public Guid TypeId => Type?.Id ?? Guid.Empty;

    public Profile AuthorProfile { get; set; }

    public DateTime CreateDate { get; set; }

    public DateTime? Deadline { get; set; }

    public SecurityClassification SecurityClassification { get; set; }

    /// <summary>Number of the classified copy; only classified documents have one.</summary>
    public string SecurityClassificationNumber { get; set; }

    /// <summary>Values of the fields that the document type adds, by field key.</summary>
    public Dictionary<string, object> CustomFields { get; set; } = new();

    public List<Attachment> Attachments { get; set; } = new();

    /// <summary>The document this one answers, if any.</summary>
    public DocumentInfo Request { get; set; }

    /// <summary>Links from other documents to this one.</summary>
    public List<DocumentRelationInfo> Relations { get; set; } = new();

    public List<ApprovementSlot> Approvement { get; set; } = new();

    public List<ImplementationSlot> Implementation { get; set; } = new();

    public List<AcquaintanceSlot> Acquaintance { get; set; } = new();

    public List<EmpowermentSlot> Empowerment { get; set; } = new();

    public List<VerificationSlot> Verification { get; set; } = new();

    public List<ImplementationControlSeat> ImplementationControl { get; set; } = new();

    public List<ImplementationTask> ImplementationTasks { get; set; } = new();

    public AcquaintanceDistribution AcquaintanceDistribution { get; set; } = new();

    /// <summary>Employees and org units given access by hand.</summary>
    public List<DocumentAccessPermission> AccessPermissions { get; set; } = new();

    public List<ScratchList> Scratches { get; set; } = new();

    /// <summary>Commands that somebody has started filling in but not executed yet.</summary>
    public List<DocumentCommand> CommandDrafts { get; set; } = new();

    /// <summary>Earlier states kept to show what changed since a participant last saw the document.</summary>
    public List<DocumentDiffSnapshot> DiffSnapshots { get; set; } = new();

    public List<DocumentHistoryItem> History { get; set; } = new();

    /// <summary>
    /// Tags on the document. They are stored apart from it (TagStorage), not with its value: the
    /// list holds the tags added to it (or read for it) while it is worked on.
    /// </summary>
    public List<Tag> Tags { get; set; } = new();

    /// <summary>Date of the last applied migration patch, per patch group.</summary>
    public Dictionary<Guid, DateOnly> Versions { get; set; } = new();

    #region Access

    /// <summary>
    /// Appointments that take part in the document: the author, owners and signers of every slot,
    /// controllers, and the appointments of the acquaintance distribution.
    /// </summary>
    public virtual List<Appointment> GetHolders()
    {
        var holders = new List<Appointment> { AuthorProfile?.Appointment };
        holders.AddRange(Approvement.SelectMany(x => x.GetMembers()));
        holders.AddRange(Approvement.SelectMany(x => x.Preapprovement ?? new List<PreapprovementSlot>()).Select(x => x.Owner));
        holders.AddRange(Implementation.SelectMany(x => x.GetMembers()));
        holders.AddRange(Verification.SelectMany(x => x.GetMembers()));
        holders.AddRange(Acquaintance.SelectMany(x => x.GetMembers()));
        holders.AddRange(Empowerment.SelectMany(x => x.GetMembers()));
        holders.AddRange(ImplementationControl.Select(x => x.Owner));
        holders.AddRange(AcquaintanceDistribution?.Appointments ?? new List<Appointment>());
        return holders.Where(x => x != null).Distinct().ToList();
    }

    /// <summary>Whether the profile may see the document: it takes part in it, or was given access.</summary>
    public virtual bool HasAccess(Profile profile)
    {
        if (profile?.Appointment == null)
            return false;
        if (GetHolders().Contains(profile.Appointment))
            return true;
        var employee = profile.RealEmployee ?? profile.Appointment.Employee;
        return AccessPermissions.Any(x =>
            (x.ReceiverEmployee != null && x.ReceiverEmployee == employee) ||
            (x.ReceiverOrgUnit != null && x.ReceiverOrgUnit == profile.Appointment.OrgUnit));
    }

    /// <summary>The first of the profiles (the main one first) that has access to the document, or null.</summary>
    public Profile GetProfile(AggregatedProfile aggregatedProfile)
    {
        if (aggregatedProfile == null)
            return null;
        var profiles = new[] { aggregatedProfile.MainProfile }
            .Concat(aggregatedProfile.Profiles ?? Enumerable.Empty<Profile>())
            .Where(x => x != null);
        return profiles.FirstOrDefault(HasAccess);
    }

    /// <summary>The user's profile that has access; throws when none has.</summary>
    public Profile GetProfileAndEnsureAccess(AggregatedProfile aggregatedProfile)
        => GetProfile(aggregatedProfile) ?? throw AccessDenied();

    public Profile GetProfileAndEnsureAccess(User user)
        => GetProfileAndEnsureAccess(user?.AggregatedProfile);

    /// <summary>A personal profile of one of the employee's own active appointments that has access, or null.</summary>
    public Profile GetProfile(Employee employee)
        => employee?.Appointments
            .Where(x => x.IsActive)
            .Select(x => Profile.CreatePersonal(employee, x))
            .FirstOrDefault(HasAccess);

    /// <summary>A profile of one of the employee's own active appointments that has access; throws when none has.</summary>
    public Profile GetProfileAndEnsureAccess(Employee employee)
        => GetProfile(employee) ?? throw AccessDenied();

    private ForbiddenException AccessDenied()
        => new($"Нет доступа к документу {Number}");

    /// <summary>The access permissions given by hand to single employees (org unit permissions aside).</summary>
    public List<DocumentAccessPermission> GetEmployeeAccessList()
        => AccessPermissions.Where(x => x.ReceiverEmployee != null).ToList();

    /// <summary>Participants may discuss a document once it has left the draft.</summary>
    public virtual bool CanSendDiscussionMessage(Profile profile)
        => State is not (DocumentState.Draft or DocumentState.New or DocumentState.ToDelete or DocumentState.Destroyed)
           && HasAccess(profile);

    public List<IDocumentAction> GetActionsFor(Profile profile, WellKnownApplication? application)
        => Type.GetActionsFor(this, profile, application);

    #endregion

    #region Tags

    /// <summary>Adds a personal tag of the employee to <see cref="Tags"/>; storing it is up to the caller.</summary>
    public Tag AddTag(string text, Employee holder)
    {
        var tag = new Tag
        {
            DocumentId = Id,
            Text = text,
            HolderId = holder?.Id,
            HolderType = HolderType.Employee
        };
        Tags.Add(tag);
        return tag;
    }

    #endregion

    #region Receivers and references

    public IEnumerable<ApprovementSlot> GetReceiverApprovementSlots()
        => Approvement.Where(x => x.Purpose == ApprovementPurposes.ReceiverApproving);

    public IEnumerable<ApprovementSlot> GetInnerApprovementSlots()
        => Approvement.Where(x => x.Purpose is ApprovementPurposes.InnerEmployeeApproving or ApprovementPurposes.InnerChiefApproving);

    public IEnumerable<ApprovementSlot> GetInnerEmployeesApprovementSlots()
        => Approvement.Where(x => x.Purpose == ApprovementPurposes.InnerEmployeeApproving);

    public IEnumerable<ApprovementSlot> GetOuterApprovementSlots()
        => Approvement.Where(x => x.Purpose == ApprovementPurposes.OuterApproving);

    public ApprovementSlot GetInnerChiefApprovementSlot()
        => Approvement.FirstOrDefault(x => x.Purpose == ApprovementPurposes.InnerChiefApproving);

    public ApprovementSlot GetRatifierApprovementSlot()
        => Approvement.FirstOrDefault(x => x.Purpose == ApprovementPurposes.Ratification);

    /// <summary>Org units of the receivers, in slot order, without repeats.</summary>
    public List<OrgUnit> GetReceiverOrgUnits()
        => GetReceiverApprovementSlots().Select(x => x.Owner?.OrgUnit).Where(x => x != null).Distinct().ToList();

    /// <summary>Receivers of the document, as their org units.</summary>
    public List<OrgUnit> GetReceivers() => GetReceiverOrgUnits();

    /// <summary>An internal document goes to receivers of the author's own organization only.</summary>
    public bool IsInternal()
    {
        var organization = AuthorProfile?.Appointment?.GetOrganization();
        var receivers = GetReceiverApprovementSlots().Select(x => x.Owner).Where(x => x != null).ToList();
        return organization != null && receivers.Any() && receivers.All(x => x.GetOrganization() == organization);
    }

    /// <summary>Documents this one refers to: the linked (source) documents and the request, one per number.</summary>
    public List<DocumentInfo> GetReferences()
        => Relations.Select(x => x.Source).Append(Request)
            .Where(x => x?.Number != null)
            .DistinctBy(x => x.Number.ToString())
            .ToList();

    /// <summary>Title shown in document lists; types may show something else.</summary>
    public virtual string GetListItemTitle() => Title;

    /// <summary>Subtitle shown in document lists; null means the generated sender/receivers line.</summary>
    public virtual string GetListItemSubtitle() => null;

    /// <summary>The author's signature: on the author's own approvement slot.</summary>
    public Signature GetAuthorSignature()
        => Approvement.FirstOrDefault(x => x.Owner != null && x.Owner == AuthorProfile?.Appointment && x.IsSigned())?.Signature;

    #endregion

    #region Slots and tasks

    /// <summary>Adds an outer approver; with an order, the slot takes that place among the outer slots.</summary>
    public ApprovementSlot AddOuterApprovementSlot(Appointment appointment, int? order = null)
    {
        var slot = CreateApprovementSlot(appointment, ApprovementPurposes.OuterApproving);
        var outer = GetOuterApprovementSlots().ToList();
        if (order.HasValue && order.Value >= 0 && order.Value < outer.Count)
            Approvement.Insert(Approvement.IndexOf(outer[order.Value]), slot);
        else
            Approvement.Add(slot);
        return slot;
    }

    public ApprovementSlot AddReceiverApprovementSlot(Appointment appointment)
    {
        var slot = CreateApprovementSlot(appointment, ApprovementPurposes.ReceiverApproving);
        Approvement.Add(slot);
        return slot;
    }

    /// <summary>Sets (or replaces, or with null removes) the inner chief approver.</summary>
    public ApprovementSlot SetInnerChiefApprovementSlot(Appointment appointment)
    {
        var current = GetInnerChiefApprovementSlot();
        if (current != null)
            Approvement.Remove(current);
        if (appointment == null)
            return null;
        var slot = CreateApprovementSlot(appointment, ApprovementPurposes.InnerChiefApproving);
        Approvement.Add(slot);
        return slot;
    }

    private ApprovementSlot CreateApprovementSlot(Appointment appointment, string purpose)
        => new() { Owner = appointment, Purpose = purpose, Document = this };

    /// <summary>Adds an implementation slot for the owner of the approvement slot, who implements after approving.</summary>
    public ImplementationSlot AddImplementationSlot(ApprovementSlot approvementSlot)
    {
        var slot = new ImplementationSlot
        {
            Owner = approvementSlot.Owner,
            Document = this,
            Deadline = Deadline
        };
        Implementation.Add(slot);
        return slot;
    }

    /// <summary>
    /// Adds a task of the document. atAgree: the task is set while the document is still being
    /// agreed (its deadline then follows the document's).
    /// </summary>
    public ImplementationTask AddImplementationTask(string title, bool atAgree = true)
    {
        var task = new ImplementationTask
        {
            Id = Guid.NewGuid(),
            Title = title,
            Deadline = atAgree ? Deadline : null
        };
        ImplementationTasks.Add(task);
        return task;
    }

    /// <summary>Removes a control seat together with the seats it granted (and theirs, in turn).</summary>
    public void RemoveImplementationControl(ImplementationControlSeat seat)
    {
        if (seat == null || !ImplementationControl.Remove(seat))
            return;
        foreach (var granted in ImplementationControl.Where(x => x.GranterSeat == seat).ToList())
            RemoveImplementationControl(granted);
    }

    public List<ImplementationSlot> GetImplementationTaskSlots(ImplementationTask task)
        => Implementation.Where(x => x.Task == task).ToList();

    public List<ImplementationDelegation> GetImplementationTaskDelegations(ImplementationTask task)
        => Implementation.SelectMany(x => x.Delegations ?? new List<ImplementationDelegation>()).Where(x => x.Task == task).ToList();

    /// <summary>
    /// All attachments of the document: its own, those of its tasks and those held in custom
    /// fields; with nested, also the files found inside attached e-mails.
    /// </summary>
    public List<Attachment> GetAllAttachments(bool nested = false)
    {
        var attachments = new List<Attachment>(Attachments);
        attachments.AddRange(ImplementationTasks.SelectMany(x => x.Attachments ?? new List<Attachment>()));
        foreach (var value in CustomFields.Values)
        {
            if (value is Attachment attachment)
                attachments.Add(attachment);
            else if (value is IEnumerable<Attachment> list)
                attachments.AddRange(list);
        }
        if (nested)
            attachments.AddRange(attachments.SelectMany(x => x?.NestedAttachments ?? new List<Attachment>()).ToList());
        return attachments.Where(x => x != null).Distinct().ToList();
    }

    /// <summary>The document's attachment (own, task, custom field or nested) with the id, or null.</summary>
    public Attachment GetAttachment(Guid attachmentId)
        => GetAllAttachments(true).FirstOrDefault(x => x.Id == attachmentId);

    #endregion

    #region Deadlines

    /// <summary>The date when a warning that the deadline is near appears; never before the document was created.</summary>
    public DateTime CalculatePredeadline(DateTime deadline) => CalculatePredeadline(deadline, CreateDate);

    /// <summary><see cref="PredeadlineDays"/> before the deadline, but not before the start (creation) date.</summary>
    public static DateTime CalculatePredeadline(DateTime deadline, DateTime start)
    {
        var predeadline = deadline.AddDays(-PredeadlineDays);
        return predeadline < start.Date ? start.Date : predeadline;
    }

    /// <summary>
    /// Open deadlines by date, with the appointments they concern: owners of unfinished
    /// implementation slots and signers of pending delegations (their own deadline, the task's
    /// or the document's), and the author for the document's own deadline.
    /// </summary>
    public Dictionary<DateTime, HashSet<Guid>> GetDeadlinesHolders()
    {
        var result = new Dictionary<DateTime, HashSet<Guid>>();

        void Add(DateTime? date, Appointment appointment)
        {
            if (date == null || appointment == null)
                return;
            if (!result.TryGetValue(date.Value, out var holders))
                result[date.Value] = holders = new HashSet<Guid>();
            holders.Add(appointment.Id);
        }

        foreach (var slot in Implementation.Where(x => !x.IsFinished()))
        {
            Add(slot.Deadline ?? slot.Task?.Deadline ?? Deadline, slot.Owner);
            foreach (var delegation in (slot.Delegations ?? new List<ImplementationDelegation>()).Where(x => x.IsPendingOrStarted()))
                Add(delegation.Deadline ?? delegation.Task?.Deadline ?? slot.Deadline ?? Deadline, delegation.Signer);
        }
        if (State is not (DocumentState.Implemented or DocumentState.Revoked or DocumentState.Deleted))
            Add(Deadline, AuthorProfile?.Appointment);

        return result;
    }

    /// <summary>The same holders as <see cref="GetDeadlinesHolders"/>, keyed by the pre-deadline of each date.</summary>
    public Dictionary<DateTime, HashSet<Guid>> GetPredeadlinesHolders()
    {
        var result = new Dictionary<DateTime, HashSet<Guid>>();
        foreach (var (deadline, holders) in GetDeadlinesHolders())
        {
            var predeadline = CalculatePredeadline(deadline);
            if (!result.TryGetValue(predeadline, out var set))
                result[predeadline] = set = new HashSet<Guid>();
            set.UnionWith(holders);
        }
        return result;
    }

    /// <summary>
    /// Deadline postponement requests by state, with the appointments they concern: the one who
    /// asked (slot owner or delegation signer), the one who decides, and the author.
    /// </summary>
    public Dictionary<DeadlinePostponementState, HashSet<Guid>> GetDeadlinePostponementHolders()
    {
        var result = new Dictionary<DeadlinePostponementState, HashSet<Guid>>();

        void Add(DeadlinePostponement postponement, Appointment requester)
        {
            if (postponement == null)
                return;
            if (!result.TryGetValue(postponement.State, out var holders))
                result[postponement.State] = holders = new HashSet<Guid>();
            foreach (var appointment in new[] { requester, postponement.DecisionMaker, AuthorProfile?.Appointment })
            {
                if (appointment != null)
                    holders.Add(appointment.Id);
            }
        }

        foreach (var slot in Implementation)
        {
            Add(slot.DeadlinePostponement, slot.Owner);
            foreach (var delegation in slot.Delegations ?? new List<ImplementationDelegation>())
                Add(delegation.DeadlinePostponement, delegation.Signer);
        }
        return result;
    }

    /// <summary>Last change of the document: the latest history entry, or its creation.</summary>
    public DateTime GetUpdateDate()
        => History.Count == 0 ? CreateDate : History.Max(x => x.Date);

    #endregion

    #region Lists and statuses of participants

    /// <summary>Approvement slots whose approval has started (waiting or decided).</summary>
    public List<ApprovementSlot> StartedApprovement() => Approvement.Where(x => x.IsStarted()).ToList();

    /// <summary>Implementation slots that were sent to work (in work or finished), cancelled ones aside.</summary>
    public List<ImplementationSlot> StartedImplementation()
        => Implementation.Where(x => x.ImplementationState is not (ImplementationState.NotStarted or ImplementationState.Revoked)).ToList();

    /// <summary>Who must sign now: the responsible of each waiting approvement, pending pre-approvers, waiting empowerers.</summary>
    public List<Appointment> GetOnSignListHolders()
    {
        var holders = Approvement.Where(x => x.IsWaiting()).Select(x => x.GetResponsible()).ToList();
        holders.AddRange(Approvement.Where(x => x.IsWaiting())
            .SelectMany(x => x.Preapprovement ?? new List<PreapprovementSlot>())
            .Where(x => x.PreapprovementState == PreapprovementState.Pending)
            .Select(x => x.Owner));
        holders.AddRange(Empowerment.Where(x => x.EmpowermentState == EmpowermentState.Waiting).Select(x => x.Owner));
        return Distinct(holders);
    }

    /// <summary>Owners of waiting approvements who passed the signing on to somebody else.</summary>
    public List<Appointment> GetOnSignDelegatedListHolders()
        => Distinct(Approvement.Where(x => x.IsWaiting() && x.GetResponsible() != x.Owner).Select(x => x.Owner));

    /// <summary>Who has work to do: owners of implementation slots in work and signers of their delegations in work.</summary>
    public List<Appointment> GetInWorkListHolders()
    {
        var holders = new List<Appointment>();
        foreach (var slot in Implementation.Where(x => x.IsPendingOrStarted()))
        {
            holders.Add(slot.Owner);
            holders.AddRange(Delegations(slot).Where(x => x.IsAssignedToAppointment() && x.IsPendingOrStarted()).Select(x => x.Signer));
        }
        return Distinct(holders);
    }

    /// <summary>Who passed work on to others that is not done yet: granters of delegations in work.</summary>
    public List<Appointment> GetInWorkDelegatedListHolders()
        => Distinct(Implementation.Where(x => x.IsPendingOrStarted())
            .SelectMany(Delegations)
            .Where(x => x.IsPendingOrStarted())
            .Select(x => x.Granter));

    /// <summary>Work given to an org unit with nobody chosen yet: the bosses of those org units.</summary>
    public List<Appointment> GetInWorkUnassignedListHolders()
        => Distinct(Implementation.Where(x => x.IsPendingOrStarted())
            .SelectMany(Delegations)
            .Where(x => x.IsAssignedToOrgUnit() && x.IsPendingOrStarted())
            .Select(x => x.SignerOrgUnit.BossAppointment));

    /// <summary>Controllers whose task (or the whole document, for a seat without task) still has work in progress.</summary>
    public List<Appointment> GetInControlListHolders()
        => Distinct(ImplementationControl
            .Where(seat => Implementation.Any(x => x.IsPendingOrStarted() && (seat.ImplementationTask == null || x.Task == seat.ImplementationTask)))
            .Select(x => x.Owner));

    /// <summary>The author of a draft.</summary>
    public List<Appointment> GetDraftsListHolders()
        => State == DocumentState.Draft ? Distinct(new[] { AuthorProfile?.Appointment }) : new List<Appointment>();

    /// <summary>Progress of every participant, by appointment id.</summary>
    public Dictionary<Guid, DocumentLocalContext> GetLocalContexts()
    {
        var contexts = new Dictionary<Guid, DocumentLocalContext>();
        DocumentLocalContext Of(Appointment appointment)
        {
            if (!contexts.TryGetValue(appointment.Id, out var context))
                contexts[appointment.Id] = context = new DocumentLocalContext();
            return context;
        }

        foreach (var appointment in Distinct(Acquaintance.Where(x => x.AcquaintanceState != AcquaintanceState.Revoked).Select(x => x.Owner)))
        {
            var slots = Acquaintance.Where(x => x.Owner == appointment && x.AcquaintanceState != AcquaintanceState.Revoked).ToList();
            Of(appointment).AcquaintanceProgress = slots.All(x => x.IsAcquainted())
                ? Signatures.AcquaintanceProgress.Completed
                : Signatures.AcquaintanceProgress.InProgress;
        }

        foreach (var slot in Approvement)
        {
            var members = slot.GetMembers().Concat((slot.Preapprovement ?? new List<PreapprovementSlot>()).Select(x => x.Owner));
            foreach (var member in Distinct(members))
            {
                if (slot.GetPreapprovementProgress(member) is { } progress)
                    Of(member).PreapprovementProgress = progress;
            }
            if (slot.Owner != null && slot.IsApproved() && State == DocumentState.Approving)
                Of(slot.Owner).LocalState = DocumentState.LocallyApproved;
        }

        foreach (var slot in Implementation)
        {
            foreach (var member in Distinct(slot.GetMembers()))
            {
                if (slot.GetImplementationProgress(member) is { } progress)
                    Of(member).ImplementationProgress = Combine(Of(member).ImplementationProgress, progress);
            }
        }

        foreach (var appointment in Distinct(Empowerment.Where(x => x.EmpowermentState is EmpowermentState.Waiting or EmpowermentState.Signed).Select(x => x.Owner)))
        {
            var signed = Empowerment.Where(x => x.Owner == appointment).All(x => x.EmpowermentState == EmpowermentState.Signed);
            Of(appointment).CoordinationProgress = signed ? EmpowermentProgress.Passed : EmpowermentProgress.None;
        }

        return contexts;
    }

    /// <summary>Progress over several slots of one member: in work wins, then mixed results.</summary>
    private static ImplementationProgress Combine(ImplementationProgress? current, ImplementationProgress next)
    {
        if (current == null || current == next)
            return next;
        if (current == ImplementationProgress.Implementation || next == ImplementationProgress.Implementation)
            return ImplementationProgress.Implementation;
        if (current == ImplementationProgress.NotStarted || next == ImplementationProgress.NotStarted)
            return ImplementationProgress.Implementation;
        return ImplementationProgress.ImpelementedAndRefused;
    }

    /// <summary>Drafts of commands of the given type that the profile has started.</summary>
    public List<TCommand> GetCommandDrafts<TCommand>(Profile profile) where TCommand : DocumentCommand
        => CommandDrafts.OfType<TCommand>().Where(x => x.Profile == profile).ToList();

    /// <summary>
    /// Whether the slot's deadline has passed for the appointment. With delegations, the
    /// appointment's own delegations in the slot (when he has some) give the deadline; a finished
    /// slot or delegation is not overdue.
    /// </summary>
    public bool IsDeadlineExpired(ImplementationSlot slot, Appointment appointment, bool delegations = true)
        => GetOpenDeadline(slot, appointment, delegations) is { } deadline && deadline.Date < SystemTime.Today;

    /// <summary>Whether the pre-deadline of the slot has come for the appointment while the deadline has not passed.</summary>
    public bool IsPredeadlineExpired(ImplementationSlot slot, Appointment appointment, bool delegations = true)
        => GetOpenDeadline(slot, appointment, delegations) is { } deadline
           && deadline.Date >= SystemTime.Today
           && CalculatePredeadline(deadline).Date <= SystemTime.Today;

    private DateTime? GetOpenDeadline(ImplementationSlot slot, Appointment appointment, bool delegations)
    {
        if (slot == null)
            return null;
        if (delegations && appointment != null && slot.Owner != appointment)
        {
            var own = slot.GetDelegations(appointment).Where(x => x.IsPendingOrStarted()).ToList();
            if (own.Any())
                return own.Select(x => x.Deadline ?? x.Task?.Deadline).Where(x => x != null).DefaultIfEmpty(slot.Deadline ?? slot.Task?.Deadline ?? Deadline).Min();
        }
        return slot.IsPendingOrStarted() ? slot.Deadline ?? slot.Task?.Deadline ?? Deadline : null;
    }

    private static IEnumerable<ImplementationDelegation> Delegations(ImplementationSlot slot)
        => slot.Delegations ?? new List<ImplementationDelegation>();

    private static List<Appointment> Distinct(IEnumerable<Appointment> appointments)
        => appointments.Where(x => x != null).Distinct().ToList();

    #endregion

    #region Corrections

    /// <summary>Whether the document is being corrected after it left the draft.</summary>
    public bool IsCorrected() => State == DocumentState.Editing;

    /// <summary>
    /// Who edits the document now: the profiles of the pending edit command drafts, or the
    /// author when a correction has no draft yet. Nobody edits a document that is not corrected
    /// or a draft.
    /// </summary>
    public List<Profile> GetEditorProfiles()
    {
        if (!IsCorrected() && State != DocumentState.Draft)
            return new List<Profile>();
        var editors = CommandDrafts.OfType<EditDocumentCommand>()
            .Select(x => x.Profile)
            .Where(x => x != null)
            .DistinctBy(x => x.Id)
            .ToList();
        if (editors.Count == 0 && AuthorProfile != null)
            editors.Add(AuthorProfile);
        return editors;
    }

    /// <summary>
    /// The latest earlier state that any of the holders (appointment ids) saw, or null: a state
    /// counts as seen when the holder's approvement or pre-approvement had started before the
    /// state was replaced.
    /// </summary>
    public DocumentDiffSnapshot GetDiffSnapshot(IEnumerable<Guid> holders)
    {
        var set = holders?.ToHashSet() ?? new HashSet<Guid>();
        var starts = Approvement
            .SelectMany(slot => slot.GetMembers().Select(member => (member, start: slot.StartDate)))
            .Concat(Approvement.SelectMany(x => x.Preapprovement ?? new List<PreapprovementSlot>()).Select(x => (member: x.Owner, start: x.StartDate)))
            .Where(x => x.member != null && x.start != null && set.Contains(x.member.Id))
            .Select(x => x.start.Value)
            .ToList();
        return DiffSnapshots
            .Where(snapshot => starts.Any(start => start <= snapshot.Time))
            .OrderByDescending(x => x.Version)
            .FirstOrDefault();
    }

    #endregion

    public override string ToString() => $"{Type?.ShortName ?? GetType().Name} {Number}";
}
