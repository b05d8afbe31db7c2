/*
 * Entry in a profile's history feed about a document, holding its id, number, type and subtitle,
 * when it happened, whether it was read, the initiator and receiver by employee, appointment and
 * profile type, and the org unit it came from and went to.
 */
using Demands.Core.Model.Profiles;

namespace Demands.Storage.Model
{
    public class ProfileHistoryItemRecord : Record
    {
        public Guid DocumentId { get; set; }
        public DateTime Date { get; set; }
        public string Subtitle { get; set; }
        public string Number { get; set; }
        public string Type { get; set; }
        public Guid? DocumentTypeId { get; set; }
        public bool? IsRead { get; set; }

        public Guid? DocumentHistoryItemId { get; set; }
        public DocumentHistoryItemRecord DocumentHistoryItem { get; set; } = null!;
       
        /// <summary>
        /// Superseded by the DocumentHistoryItem link and kept only as a nullable JSON column.
        /// </summary>
        [Obsolete("Use DocumentHistoryItem instead")]
        public string? DocumentHistoryItemJson { get; set; }

        public Guid InitiatorEmployeeId { get; set; }
        public Guid InitiatorAppointmentId { get; set; }
        public ProfileType InitiatorProfileType { get; set; }

        public Guid ReceiverEmployeeId { get; set; }
        public Guid ReceiverAppointmentId { get; set; }
        public ProfileType ReceiverProfileType { get; set; }
        
        public Guid FromOrgUnitId { get; set; }
        /// <summary>
        /// Target org unit ids are stored as one JSON list, not as related rows.
        /// </summary>
        public string? ToOrgUnitIdsListJson { get; set; }
    }
}
