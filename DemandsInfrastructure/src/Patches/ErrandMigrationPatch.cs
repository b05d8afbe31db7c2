/*
 * Moves errand documents from a single author-owned work plan to one implementation slot per root
 * delegation, and moves edit-command drafts from the "taskResponsibles" custom field to
 * implementor entries. ApplyPatch first removes the two legacy custom fields from the document,
 * then reshapes its implementation, then its drafts. ToSlot turns each root delegation into a
 * slot, carrying its subtree and a signature from ToSlotSignature. New task, implementor and
 * signature ids are built by Xor-ing existing ids, either with the fixed XorId or with each other.
 */
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using Demands.Services.Types.Factories;
using Demands.Storage.Patches;
using Solo.Toolbox.Extensions;

namespace Demands.Infrastructure.Patches
{
  public class ErrandMigrationPatch : DocumentMigrationPatch<Errand>
  {
    /// <summary>
    /// Fixed GUID that is Xor-ed with a delegation or document id to make the id of the task
    /// created for it.
    /// </summary>
    private static readonly Guid  XorId = new Guid("9E9E6F31-6D91-48A5-824F-E18B96DCFED6");
    public override Guid          TypeId => ErrandTypeFactory<Errand>.DocumentTypeId;
    public override DateOnly      PatchDate => new DateOnly(2024, 9, 27);

    protected override void ApplyPatch(Errand document, DocumentDataDTO dto)
    {
      document.CustomFields.Remove("taskResponsibles");
      document.CustomFields.Remove("taskAutoImplement");

      // Implementation runs before drafts, but the two steps touch separate collections, so
      // neither depends on the other's result.
      MigrateImplementation(document);
      MigrateCommandDrafts(document);
    }

    private void MigrateCommandDrafts(Document document)
    {
      document.CommandDrafts.OfType<EditDocumentCommand>().ForEach(MigrateEditCommandDraft);
    }
    private void MigrateEditCommandDraft(EditDocumentCommand draft)
    {
      // The "as" cast yields null when the field is missing or holds any other type; the draft is
      // then returned untouched and keeps its legacy fields.
      var responsibles = draft.CustomFields.GetOrDefault("taskResponsibles") as List<SetResponsiblesDocumentCommand.Responsible>;
      if (responsibles == null)
        return;

      foreach (var responsible in responsibles)
      {
        // Appointment fallback chain: the responsible's own appointment, then the boss of its org
        // unit, then the appointment of the draft's profile.
        var appointment   = responsible.Appointment ?? responsible.OrgUnit?.BossAppointment ?? draft.Profile.Appointment;
        // The implementor reuses DelegationId as its own id, and its task gets that id Xor-ed with
        // XorId, so implementor and task ids differ.
        var implementor   = new DocumentImplementor
        {
          Id              = responsible.DelegationId,
          Appointment     = appointment,
          Deadline        = responsible.Deadline,
          Task            = new ImplementationTask
                            {
                              Id = responsible.DelegationId.Xor(XorId),
                              Deadline = responsible.Deadline,
                              Title = responsible.DelegationTitle ?? draft.Title,
                              Text = responsible.DelegationText
                            }

        };
        
        // Covers the case where both DelegationTitle and the draft title are blank, giving the
        // task a fixed default title.
        if (implementor.Task.Title.IsNullOrWhiteSpace())
          implementor.Task.Title = "Работа по документу";

        draft.Implementors.Add(implementor);
      }

      // Removed only after every responsible has been converted; a draft that returned early keeps
      // these fields.
      draft.CustomFields.Remove("taskResponsibles");
      draft.CustomFields.Remove("taskAutoImplement");
    }



    private void MigrateImplementation(Document document)
    {
      // Proceeds only when SingleWhenOnly returns a plan whose owner is the author's appointment;
      // anything else leaves the document unchanged.
      var workPlan  = document.Implementation.SingleWhenOnly();
      if (workPlan == null || workPlan.Owner != document.AuthorProfile.Appointment)
        return;

      // Slots are added before the plan is removed because ToSlot still reads the old plan through
      // delegation.Slot.
      workPlan.GetRootDelegations().Select(ToSlot).ForEach(x => document.Implementation.Add(x));
      document.Implementation.Remove(workPlan);

      // Slots whose delegation had no task all share one new task, titled from the document or the
      // default title.
      var orphanSlots = document.Implementation
                              .Where(x => x.Task == null)
                              .ToList();
      if (orphanSlots.Any())
      {
        var title = document.Title.IsNullOrWhiteSpace() ? "Работа по документу" : document.Title;
        var task  = document.AddImplementationTask(title);
        // The task id is the document id Xor-ed with XorId.
        task.Id   = document.Id.Xor(XorId);
        task.Text = document.Text;
        task.Deadline = document.Deadline;

        orphanSlots.ForEach(x => x.Task = task);
      }
    }

    private ImplementationSlot ToSlot(ImplementationDelegation delegation)
    {
      // For an appointment delegation the slot owner is its signer; otherwise it is the boss of
      // the signer org unit, falling back to the author's appointment.
      var signer    = delegation.IsAssignedToAppointment() 
                        ? delegation.Signer
                        : delegation.SignerOrgUnit?.BossAppointment ?? delegation.Slot.Document.AuthorProfile.Appointment;

      // The state is taken from the old plan when the plan is Executed or Executing, and from the
      // delegation otherwise. For example, a plan that is Executing gives Executing even for a
      // delegation still at an earlier state.
      var slot      = new ImplementationSlot
                      {
                        Id              = delegation.Id,
                        Task            = delegation.Task,
                        Signature       = ToSlotSignature(delegation),
                        Deadline        = delegation.Deadline,
                        DeadlinePostponement = delegation.DeadlinePostponement,
                        ImplementationState = delegation.Slot.ImplementationState.In(new[] { ImplementationState.Executed, ImplementationState.Executing })
                                                ? delegation.Slot.ImplementationState
                                                : delegation.ImplementationState,
                        Owner           = signer,
                        StartDate       = delegation.StartDate,
                        Document        = delegation.Slot.Document,
                        CreateTime      = delegation.Slot.Document.CreateDate,
                        AutoImplement   = delegation.AutoImplement
                      };
      // The slot receives the whole subtree of child delegations, not only the direct children.
      delegation.GetAllChildrenDelegations().ForEach(slot.Delegations.Add);

      if (delegation.IsAssignedToAppointment())
      {
        // The delegation itself becomes the slot owner, so its direct children no longer point to
        // it as their granter.
        slot.Delegations.Where(x => x.GranterDelegation == delegation).ForEach(x => x.GranterDelegation = null);
      }

      if (delegation.IsAssignedToOrgUnit())
      {
        // An org-unit delegation stays in the slot as its first delegation, so its children keep
        // their granter.
        slot.Delegations.Insert(0, delegation);
      }

      // Must come last: ToSlotSignature and the property reads above use the old plan through
      // delegation.Slot, and this line repoints every delegation to the new slot.
      slot.Delegations.ForEach(x => x.Slot = slot);

      return slot;
    }

    private static Signature ToSlotSignature(ImplementationDelegation delegation)
    {
      // переставляем подпись у кого есть
      if (delegation.Signature != null)
        return delegation.Signature;

      // если подписи нет у делегата, если кто-то уже подписал документ, то делаем псевдо подпись для них.
      if (delegation.Slot.Signature != null)
      {
        // The pseudo-signature copies the signer, time and comment of the plan's signature, with
        // an id made by Xor-ing the plan and delegation ids.
        return new Signature
        {
          Id              = delegation.Slot.Id.Xor(delegation.Id),
          SignerProfile   = delegation.Slot.Signature.SignerProfile,
          Time            = delegation.Slot.Signature.Time,
          Comment         = delegation.Slot.Signature.Comment
        };
      }

      // Neither the delegation nor the plan is signed, so the slot is left unsigned.
      return null;
    }

  }
}
