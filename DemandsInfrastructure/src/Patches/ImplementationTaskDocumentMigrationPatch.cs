/*
 * Migrates documents whose implementation slots and delegations still carry their own title, text
 * and deadline by moving that data into separate implementation task objects and linking each slot
 * or delegation to its task. A task's id is the slot or delegation id XOR-ed with a fixed
 * well-known id, so a repeated run finds the existing task instead of adding another. Control
 * seats that have no task id are then linked to the task derived from their slot, or removed if
 * none exists.
 */
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Data.Extensions;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Storage.Patches;

namespace Demands.Infrastructure.Patches;

public class ImplementationTaskDocumentMigrationPatch : DocumentMigrationPatch
{
  public override DateOnly PatchDate => new DateOnly(2024, 11, 24);

  protected override void ApplyPatch(Document document, DocumentDataDTO dto)
  {
    // Only DTO slots with a non-blank title, a model slot of the same Id, and no task on that
    // model slot yet are migrated.
    dto.Implementation
       .Where(x => !string.IsNullOrWhiteSpace(x.Title))
       .Join(document.Implementation, slotDto => slotDto.Id, slot => slot.Id, (slotDto, slot) => (slotDto, slot))
       .Where(x => x.slot.Task is null)
       .ForEach(x =>
                {
                  #region [Рудиментарные задачи по выполнению]

                  var taskId = x.slotDto.Id.Xor(WellKnown.ImplementationTaskXorId);
                  // SingleOrDefault throws if two tasks share the derived id; if none matches, a
                  // new task is added with atAgree false.
                  var task = document.ImplementationTasks.SingleOrDefault(t => t.Id == taskId) ?? 
                             document.AddImplementationTask(x.slotDto.Title, atAgree: false);
                  // Setting the derived id lets the lookup above find a newly added task on a
                  // later run.
                  task.Id = taskId;
                  task.Title = x.slotDto.Title;
                  task.Number = x.slotDto.Number;
                  task.Text = x.slotDto.Text;
                  task.Deadline = x.slotDto.Deadline;
                  task.Attachments = x.slotDto.Attachments.Select(a => a.FromDataDTO()).ToList();

                  x.slot.Task = task;

                  #endregion
                });

    // Delegations from every slot are flattened; their tasks get no Number or Attachments.
    dto.Implementation
       .SelectMany(x => x.Delegations)
       .Where(x => !string.IsNullOrWhiteSpace(x.Title))
       .Join(document.Implementation.SelectMany(s => s.Delegations), delegationDto => delegationDto.Id, d => d.Id,
             (delegationDto, delegation) => (delegationDto, delegation))
       .Where(x => x.delegation.Task is null)
       .ForEach(x =>
                {
                  #region [Рудиментарные задачи по делегированию полномочий]

                  var taskId = x.delegationDto.Id.Xor(WellKnown.ImplementationTaskXorId);
                  var task = document.ImplementationTasks.SingleOrDefault(t => t.Id == taskId) ?? 
                             document.AddImplementationTask(x.delegationDto.Title, atAgree: false);
                  task.Id = taskId;
                  task.Title = x.delegationDto.Title;
                  task.Text = x.delegationDto.Text;
                  task.Deadline = x.delegationDto.Deadline;

                  x.delegation.Task = task;

                  #endregion
                });

    dto.ImplementationControl
       .Where(x => x.ImplementationTaskId == Guid.Empty)
       .Join(document.ImplementationControl, seatDto => seatDto.Id, s => s.Id, (seatDto, seat) => (seatDto, seat))
       .ForEach(x =>
                {
                  #region [Удаляем контроль для таких, для которых задач по выполнению нет]

                  // A task already on the seat wins; otherwise the id is derived from the seat's
                  // slot id, matching tasks created in the first pass.
                  var task = x.seat.ImplementationTask ?? document.ImplementationTasks.SingleOrDefault(
                  t => t.Id == x.seatDto.ImplementationSlotId.Xor(WellKnown.ImplementationTaskXorId));
                  
                  x.seat.ImplementationTask = task;
                  
                  if (task is null)
                    document.RemoveImplementationControl(x.seat);

                  #endregion
                });
  }
}
