/*
 * Extends the base signature slot with the sender, an optional return date and the issue state of
 * a correspondence original.
 */
using Demands.Mobile.DTO.Employee;
using Demands.Mobile.DTO.Signatures;
using System;
namespace Demands.Mobile.DTO.Documents.Correspondences
{
    public class CorrespondenceOriginalIssueSlotMobileDTO : BaseSignatureSlotMobileDTO
    {
        public AppointmentMobileDTO Sender { get; set; } = default!;
        public DateTime? ReturnDate { get; set; } = default;
        public CorrespondenceOriginalIssueState IssueState { get; set; }
    }
}
