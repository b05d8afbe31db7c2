/*
 * Describes one implementation task: id, number, required title and state, text, optional
 * deadline, attachments, badges, implementors in compact and detailed form, and controllers.
 */
using Demands.Mobile.DTO.Employee;
using System;
using System.Collections.Generic;

namespace Demands.Mobile.DTO.Signatures.Implementations
{
    public class ImplementationTaskMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }

        public string Number { get; set; }

        /// <summary>
        /// Title and ImplementationState are required, so an object initializer that omits either
        /// fails to compile.
        /// </summary>
        public required string Title { get; set; }

        public string Text { get; set; }

        public DateTime? Deadline { get; set; }

        public required string ImplementationState { get; set; }

        /// <summary>
        /// Every collection here starts as an empty array, so an unset one reads as empty rather
        /// than null.
        /// </summary>
        public IReadOnlyCollection<AttachmentMobileDTO> Attachments { get; set; } = Array.Empty<AttachmentMobileDTO>();

        public IReadOnlyCollection<BadgeMobileDTO> Badges { get; set; } = Array.Empty<BadgeMobileDTO>();

        public IReadOnlyCollection<AppointmentMobileDTO> CompactViewImplementorsAppointments { get; set; } = Array.Empty<AppointmentMobileDTO>();

        public IReadOnlyCollection<OrgUnitMobileDTO> CompactViewImplementorsOrgUnits { get; set; } = Array.Empty<OrgUnitMobileDTO>();

        public IReadOnlyCollection<SignatureSlotMobileDTO> DetailedViewImplementors { get; set; } = Array.Empty<SignatureSlotMobileDTO>();

        public IReadOnlyCollection<AppointmentMobileDTO> Controllers { get; set; } = Array.Empty<AppointmentMobileDTO>();
    }
}
