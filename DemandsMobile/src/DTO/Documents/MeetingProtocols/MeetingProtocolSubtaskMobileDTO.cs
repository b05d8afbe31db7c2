/*
 * A subtask has text, its own deadline object formatted like a task deadline, and responsibles,
 * which start as an empty list.
 */
using Demands.Mobile.DTO.Employee;
using System.Collections.Generic;
namespace Demands.Mobile.DTO.Documents.MeetingProtocols
{
    public class MeetingProtocolSubtaskMobileDTO : MobileDTO
    {
        public string Text { get; set; }
        public MeetingProtocolDeadlineMobileDTO Deadline { get; set; }
        public List<AppointmentMobileDTO> Responsibles { get; set; } = new();
    }
}
