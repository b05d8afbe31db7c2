/*
 * The initiator and the receiver are each stored as three separate fields, not as a
 * ProfileDataDTO. The document's number, type and subtitle are kept on the entry itself.
 */
using Demands.Core.Model.Profiles;

namespace Demands.Core.Data.DTO;

/// <summary>
/// An entry of a profile feed about a document event, between an initiator and a receiver.
/// </summary>
public class ProfileHistoryItemDataDTO : EntityDataDTO
{
    public Guid DocumentId { get; set; }
    public DateTime Date { get; set; }
    public string Subtitle { get; set; }
    public string Number { get; set; }
    public string Type { get; set; }
    public Guid? DocumentTypeId { get; set; }
    /// <summary>
    /// Null when no read state is stored for the entry.
    /// </summary>
    public bool? IsRead { get; set; }
    /// <summary>
    /// Nullable, so an entry can exist without a document history item. The item itself may be
    /// filled in beside the id.
    /// </summary>
    public Guid? DocumentHistoryItemId { get; set; }
    public DocumentHistoryItemDataDTO DocumentHistoryItem { get; set; }
    public Guid InitiatorRealEmployeeId { get; set; }
    public Guid InitiatorAppointmentId { get; set; }
    public ProfileType InitiatorProfileType { get; set; }
    public Guid ReceiverRealEmployeeId { get; set; }
    public Guid ReceiverAppointmentId { get; set; }
    public ProfileType ReceiverProfileType { get; set; }
    /// <summary>
    /// Org units the event went from and to; the list starts empty.
    /// </summary>
    public Guid FromOrgUnitId { get; set; }
    public List<Guid> ToOrgUnitIds { get; set; } = new();
}
