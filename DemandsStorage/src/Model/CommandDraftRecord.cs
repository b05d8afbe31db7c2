/*
 * Stores a draft of a command for a document, with the command type name, its value as JSON,
 * creation and last edit times, and the author's profile identifiers.
 */
using Demands.Core.Model.Profiles;

namespace Demands.Storage.Model
{
    public class CommandDraftRecord : Record
    {
        public DateTime CreateTime { get; set; }
        public DateTime LastEditTime { get; set; }
        public string CommandType { get; set; }

        public string ValueJson { get; set; }

        public ProfileType AuthorProfileType { get; set; }
        public Guid AuthorProfileRealEmployeeId { get; set; }
        public Guid AuthorProfileAppointmentId { get; set; }
        public DocumentRecord Document { get; set; }
        public Guid DocumentId { get; set; }
    }
}
