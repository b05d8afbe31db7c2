/*
 * Extends the base signature slot with implementation data: comment, deadline, state text, edit
 * and expiry flags, task id and postponement.
 */
using System;

namespace Demands.Mobile.DTO.Signatures.Implementations
{
    public class BaseImplementationSlotMobileDTO : BaseSignatureSlotMobileDTO
    {
        public string PersonalComment { get; set; }

        public DateTime? Deadline { get; set; }

        /// <summary>
        /// Marked required, so every object initializer for this type or its subclasses must set
        /// it.
        /// </summary>
        public required string ImplementationState { get; set; }

        public bool IsEdited { get; set; }

        public bool IsDeadlineExpired { get; set; }

        public bool IsPredeadlineExpired { get; set; }

        public Guid? TaskId { get; set; }

        public DeadlinePostponementMobileDTO DeadlinePostponement { get; set; }
    }
}
