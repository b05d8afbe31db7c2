/*
 * Extends the base signature slot with a preapprovement state, typed as ApprovementState, and a
 * comment.
 */
using Demands.Mobile.DTO.Signatures.Approvements;

namespace Demands.Mobile.DTO.Signatures
{
    public class PreapprovementSlotMobileDTO : BaseSignatureSlotMobileDTO
    {
        public ApprovementState PreapprovementState { get; set; }

        public string Comment { get; set; }
    }
}
