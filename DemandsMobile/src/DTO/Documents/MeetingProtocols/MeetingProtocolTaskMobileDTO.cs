/*
 * A protocol task: text, responsibles, deadline, subtasks, and optional project and direction ids.
 */
using Demands.Mobile.DTO.Employee;
using System;
using System.Collections.Generic;
namespace Demands.Mobile.DTO.Documents.MeetingProtocols
{
    public class MeetingProtocolTaskMobileDTO : MobileDTO
    {
        /// <summary>
        /// All six properties are required, so an object initializer must set each one, even
        /// ProjectId and DirectionId, which may be set to null.
        /// </summary>
        public required string Text { get; set; } = default!;
        public required List<AppointmentMobileDTO> Responsibles { get; set; } = [];
        public required MeetingProtocolDeadlineMobileDTO Deadline { get; set; } = default!;
        public required List<MeetingProtocolSubtaskMobileDTO> SubTasks { get; set; } = [];
        public required Guid? ProjectId { get; set; } = default;
        public required Guid? DirectionId { get; set; } = default;
    }
}
