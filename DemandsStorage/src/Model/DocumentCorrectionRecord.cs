/*
 * Stores one correction of a document as JSON with the editor's profile identifiers; the null!
 * initialisers only silence nullable warnings and set no real value.
 */
using Demands.Core.Model;
using Demands.Core.Model.Profiles;

namespace Demands.Storage.Model
{
    public class DocumentCorrectionRecord : Record
    {
        public string ValueJson { get; set; } = null!;
        public ProfileType EditorProfileType { get; set; }
        public Guid EditorProfileRealEmployeeId { get; set; }
        public Guid EditorProfileAppointmentId { get; set; }

        public DocumentRecord Document { get; set; } = null!;
        public Guid DocumentId { get; set; }
    }
}
