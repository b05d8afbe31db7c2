/*
 * Records document access events. A normal change appends a new history row each time. An
 * update-time-only change looks for an existing row of the same access and only refreshes its
 * time, appending a row when none is found. Rows are staged in the context, not saved here.
 */
using System;
using System.Threading.Tasks;
using Demands.Common;
using Demands.Core.Data.DTO.Changes;
using Demands.Storage.Model;
using Microsoft.EntityFrameworkCore;

namespace Demands.Storage.DataServices.Handlers
{
    public class UpdateDocumentAccessHistoryChangeHandler : GenericChangeHandler<UpdateDocumentAccessHistoryChange>
    {
        protected override async Task HandleAsync(UpdateDocumentAccessHistoryChange change,
                                                  DemandsContext context)
        {
            if (!change.UpdateTimeOnly)
            {
                context.DocumentAccessHistory.Add(ToRecord(change));
            }
            else
            {
                // A match requires the same document, appointment, real employee, profile type and
                // event; attachment is not compared, and when more than one row matches only the
                // first one found is updated.
                var record = await context.DocumentAccessHistory.WithHint("nolock")
                                          .FirstOrDefaultAsync(x => x.DocumentId == change.DocumentId
                                                                && x.ProfileAppointmentId == change.HistoryItem.Profile.AppointmentId
                                                                && x.ProfileRealEmployeeId == change.HistoryItem.Profile.RealEmployeeId
                                                                && x.ProfileType == change.HistoryItem.Profile.Type
                                                                && x.Event == change.HistoryItem.Event);
                if (record == null)
                {
                    context.DocumentAccessHistory.Add(ToRecord(change));
                }
                else
                {
                    // Only the time changes. The row's attachment id and name keep their earlier
                    // values even if this event names another attachment.
                    record.Time = change.HistoryItem.Time;
                }
            }
        }

        /// <summary>
        /// Every call produces a row with a new random id, so repeated identical events never share
        /// an id.
        /// </summary>
        private static DocumentAccessHistoryItemRecord ToRecord(UpdateDocumentAccessHistoryChange change)
        {
            return new DocumentAccessHistoryItemRecord {
                Id = Guid.NewGuid(),
                DocumentId = change.DocumentId,
                ProfileAppointmentId = change.HistoryItem.Profile.AppointmentId,
                ProfileType = change.HistoryItem.Profile.Type,
                ProfileRealEmployeeId = change.HistoryItem.Profile.RealEmployeeId,
                Event = change.HistoryItem.Event,
                Time = change.HistoryItem.Time,
                AttachmentId = change.HistoryItem.AttachmentId,
                AttachmentName = change.HistoryItem.AttachmentName
            };
        }
        
        /// <summary>
        /// Builds a deterministic id by XOR-ing the document id, the profile id and the event
        /// number turned into a Guid, plus the attachment id when there is one. XOR ignores order,
        /// so the same inputs always give the same id, and an event without an attachment gets a
        /// different id from one with an attachment.
        /// </summary>
        private static Guid GenerateId(UpdateDocumentAccessHistoryChange change)
        {
            var id = change.DocumentId.Xor(change.HistoryItem.Profile.Id).Xor(((int)change.HistoryItem.Event).ToGuid());
            if (change.HistoryItem.AttachmentId.HasValue)
            {
                id = id.Xor(change.HistoryItem.AttachmentId.Value);
            }

            return id;
        }
    }
}
