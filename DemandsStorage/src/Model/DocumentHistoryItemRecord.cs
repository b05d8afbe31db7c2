/*
 * Records one command applied to a document: the acting profile, the command type name and its
 * JSON, the date and version number, and the profile history items linked to it.
 */
using Demands.Core.Model.Profiles;

namespace Demands.Storage.Model
{
    public class DocumentHistoryItemRecord : Record
    {
        public Guid ProfileRealEmployeeId { get; set; }
        public ProfileType ProfileType { get; set; }
        public Guid ProfileAppointmentId { get; set; }

        public string CommandType { get; set; }
        public string CommandJson { get; set; }


        public DateTime Date { get; set; }
        public Guid DocumentId { get; set; }
        public int VersionId { get; set; }
        public DocumentRecord Document { get; set; } = null!;

        public ICollection<ProfileHistoryItemRecord> ProfileHistoryItems { get; set; }
    }
}
