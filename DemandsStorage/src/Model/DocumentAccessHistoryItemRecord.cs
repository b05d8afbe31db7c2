/*
 * Logs one access event on a document: the acting profile's appointment, type and real employee,
 * the event kind and time, and optionally the attachment involved, by id and name.
 */
using Demands.Core.Model;
using Demands.Core.Model.Profiles;

namespace Demands.Storage.Model
{
    public class DocumentAccessHistoryItemRecord : Record
    {
        public Guid DocumentId { get; set; }
        public Guid ProfileAppointmentId { get; set; }
        public ProfileType ProfileType { get; set; }
        public Guid ProfileRealEmployeeId { get; set; }
        public DocumentAccessEvent Event { get; set; }
        public DateTime Time { get; set; }
        public Guid? AttachmentId { get; set; }
        public string AttachmentName { get; set; }
    }
}
