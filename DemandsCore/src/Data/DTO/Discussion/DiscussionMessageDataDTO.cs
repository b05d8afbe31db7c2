/*
 * Stores one discussion message of a document, with receivers, readouts and attachments as lists
 * that start empty rather than null.
 */
using Demands.Core.Model.Profiles;

namespace Demands.Core.Data.DTO.Discussion;

/// <summary>
/// A message in the discussion of a document.
/// </summary>
public class DiscussionMessageDataDTO : EntityDataDTO
{
    public string Text { get; set; }
    public DateTime CreateTime { get; set; }
    public DateTime? UpdateTime { get; set; }
    public DateTime? DeleteTime { get; set; }
    /// <summary>
    /// The three SenderProfile fields hold the same parts a ProfileDataDTO keeps as Type,
    /// RealEmployeeId and AppointmentId.
    /// </summary>
    public Guid SenderProfileRealEmployeeId { get; set; }
    public ProfileType SenderProfileType { get; set; }
    public Guid SenderProfileAppointmentId { get; set; }
    public List<DiscussionMessageReceiverDataDTO> Receivers { get; set; } = new();
    public List<DiscussionMessageReadoutDataDTO> Readouts { get; set; } = new();
    public Guid DocumentId { get; set; }
    public List<AttachmentDataDTO> Attachments { get; set; } = new();
    /// <summary>The quoted message, if any.</summary>
    public Guid? QuoteId { get; set; }
}
