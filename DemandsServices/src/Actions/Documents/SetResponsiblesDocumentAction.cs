/*
 * Replaces the set of delegations that one person has made on an implementation slot with the set
 * given in the command. FillBlank decides whether that person acts as the slot owner or through
 * his own delegation (GranterDelegation), and loads his current delegations as editable
 * responsibles. Execute then revokes the delegations left out, updates the ones kept and creates
 * the rest, all under that granter. The delegation id carried by each responsible ties an edited
 * entry back to its stored delegation.
 */
using Demands.Common;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

/// <summary>
/// The owner of an implementation slot, or the responsible of one of its delegations, hands the
/// work on: one delegation per chosen responsible; his earlier delegations not chosen again are
/// revoked.
/// </summary>
public class SetResponsiblesDocumentAction : DocumentAction<SetResponsiblesDocumentCommand>, ISetResponsiblesDocumentAction
{
    public override bool CanExecute(Document document, Profile profile) =>
        profile?.Appointment != null && document.Implementation.Any(x => CanDelegate(x, profile.Appointment));

    /// <summary>
    /// This overload is public so a caller can prepare the command for a slot it chooses; the
    /// protected overload picks the first slot the user can delegate on.
    /// </summary>
    public void FillBlank(SetResponsiblesDocumentCommand command, ImplementationSlot slot)
    {
        var appointment = command.Profile?.Appointment;
        command.Slot = slot;
        // The slot owner always acts as owner, even if he also holds a delegation on the slot;
        // anyone else acts through his first unfinished delegation on it.
        command.GranterDelegation = slot.Owner == appointment
            ? null
            : slot.Delegations.FirstOrDefault(x => x.Signer == appointment && x.IsPendingOrStarted());
        // Each current delegation becomes a responsible that keeps its DelegationId, so sending
        // the list back unchanged updates these delegations instead of creating new ones.
        command.Responsibles = GetOwnDelegations(slot, command.GranterDelegation)
            .Select(x => new SetResponsiblesDocumentCommand.Responsible
            {
                DelegationId = x.Id,
                Appointment = x.Signer,
                OrgUnit = x.SignerOrgUnit,
                Deadline = x.Deadline,
                Comment = x.Comment,
                AllowImplement = x.AllowImplement,
                AllowDelegateOnBehalfOfGranter = x.AllowDelegateOnBehalfOfGranter
            })
            .ToList();
    }

    protected override void FillBlank(SetResponsiblesDocumentCommand command)
    {
        var slot = command.Document.Implementation.FirstOrDefault(x => CanDelegate(x, command.Profile?.Appointment));
        if (slot != null)
            FillBlank(command, slot);
    }

    protected override void Validate(SetResponsiblesDocumentCommand command)
    {
        // Checked first because every later check reads the slot.
        Require(command.Slot != null, "Не указано исполнение");
        Require(command.Slot.IsPendingOrStarted(), "Исполнение уже завершено");
        Require(CanDelegate(command.Slot, command.Profile.Appointment), "Нельзя назначить ответственных по этому исполнению");
        Require(command.Responsibles.All(x => x.Appointment != null || x.OrgUnit != null), "Не указан ответственный");
        // Duplicates are looked for only among people; two entries that name just an org unit are
        // not compared.
        Require(command.Responsibles.Where(x => x.Appointment != null).GroupBy(x => x.Appointment.Id).All(x => x.Count() == 1),
            "Ответственный указан дважды");
        Require(command.Responsibles.All(x => x.Appointment != command.Profile.Appointment), "Нельзя назначить ответственным себя");
    }

    protected override void Execute(SetResponsiblesDocumentCommand command)
    {
        var slot = command.Slot;
        var granter = command.GranterDelegation?.Signer ?? slot.Owner;
        var now = SystemTime.Now;
        // Ids of new responsibles match no stored delegation, so this set only decides which
        // existing delegations survive.
        var chosenIds = command.Responsibles.Select(x => x.DelegationId).ToHashSet();

        // Delegations of the same granter that are not chosen again are revoked with their whole subtree.
        foreach (var removed in GetOwnDelegations(slot, command.GranterDelegation).Where(x => !chosenIds.Contains(x.Id)).ToList())
        {
            // In a removed subtree, delegations that have already finished keep their state; only
            // unfinished ones become revoked.
            foreach (var delegation in removed.GetAllChildrenDelegations().Prepend(removed).Where(x => x.IsPendingOrStarted()))
            {
                delegation.ImplementationState = ImplementationState.Revoked;
                command.RemovedDelegations.Add(delegation);
            }
        }

        // Indexes every delegation of the slot, revoked ones included, so a kept responsible finds
        // its delegation by id.
        var existing = slot.Delegations.ToDictionary(x => x.Id);
        foreach (var responsible in command.Responsibles)
        {
            // An id that matches an unfinished delegation edits it in place; its signer and org
            // unit stay as they were.
            if (existing.TryGetValue(responsible.DelegationId, out var delegation) && delegation.IsPendingOrStarted())
            {
                delegation.Deadline = responsible.Deadline;
                delegation.Comment = responsible.Comment;
                delegation.AllowImplement = responsible.AllowImplement;
                delegation.AllowDelegateOnBehalfOfGranter = responsible.AllowDelegateOnBehalfOfGranter;
                continue;
            }

            // The deadline falls back from the responsible's own date to the granter delegation's,
            // then to the slot's. Example: with no date given, a granter delegation due on the
            // 10th and a slot due on the 20th, the new delegation is due on the 10th.
            delegation = new ImplementationDelegation
            {
                Id = responsible.DelegationId,
                Slot = slot,
                Granter = granter,
                GranterDelegation = command.GranterDelegation,
                Signer = responsible.Appointment,
                SignerOrgUnit = responsible.Appointment == null ? responsible.OrgUnit : null,
                Task = slot.Task,
                Date = now,
                StartDate = now,
                Deadline = responsible.Deadline ?? command.GranterDelegation?.Deadline ?? slot.Deadline,
                Comment = responsible.Comment,
                AllowImplement = responsible.AllowImplement,
                AllowDelegateOnBehalfOfGranter = responsible.AllowDelegateOnBehalfOfGranter,
                AutoImplement = command.AutoImplement,
                ImplementationState = ImplementationState.Pending
            };
            slot.Delegations.Add(delegation);
            command.NewDelegations.Add(delegation);
        }

        // AutoImplement is kept at the granter's level: on the slot for the owner, otherwise on
        // his delegation.
        if (command.GranterDelegation == null)
            slot.AutoImplement = command.AutoImplement;
        else
            command.GranterDelegation.AutoImplement = command.AutoImplement;

        // Handing the work on means the granter has started on it.
        if (command.GranterDelegation is { ImplementationState: ImplementationState.Pending } granterDelegation)
            granterDelegation.ImplementationState = ImplementationState.Started;
        // The slot moves to started even when the work is handed on through a delegation.
        if (slot.ImplementationState == ImplementationState.Pending)
            slot.ImplementationState = ImplementationState.Started;
    }

    /// <summary>The owner of an unfinished slot, or the responsible of one of its unfinished delegations.</summary>
    private static bool CanDelegate(ImplementationSlot slot, Appointment appointment) =>
        appointment != null && slot.IsPendingOrStarted()
        && (slot.Owner == appointment || slot.Delegations.Any(x => x.Signer == appointment && x.IsPendingOrStarted()));

    /// <summary>The delegations made by the granter (the slot owner when no granter delegation).</summary>
    private static List<ImplementationDelegation> GetOwnDelegations(ImplementationSlot slot, ImplementationDelegation granterDelegation) =>
        slot.Delegations.Where(x => x.GranterDelegation == granterDelegation && x.ImplementationState != ImplementationState.Revoked).ToList();
}
