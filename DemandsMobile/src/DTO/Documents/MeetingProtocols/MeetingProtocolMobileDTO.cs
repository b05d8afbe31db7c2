/*
 * A meeting protocol document adds the meeting data, the people involved, the agenda, the
 * decisions, tasks with their projects and directions, and a template view mode. Each property is
 * tagged with a MeetingProtocolMobileField key.
 */
using Demands.Mobile.DTO.Documents.DocumentMobileFields;
using Demands.Mobile.DTO.Employee;
using System;
using System.Collections.Generic;
namespace Demands.Mobile.DTO.Documents.MeetingProtocols
{
    public class MeetingProtocolMobileDTO : DocumentMobileDTO
    {
        [CustomField(MeetingProtocolMobileField.MeetingDate)]
        public DateTime? MeetingDate { get; set; }
        [CustomField(MeetingProtocolMobileField.MeetingName)]
        public string MeetingName { get; set; }
        /// <summary>
        /// Participants and AgendaItems are typed as ICollection while the task lists are List; all
        /// of them start null.
        /// </summary>
        [CustomField(MeetingProtocolMobileField.Participants)]
        public ICollection<AppointmentMobileDTO> Participants { get; set; } = default!;
        [CustomField(MeetingProtocolMobileField.Chairman)]
        public AppointmentMobileDTO Chairman { get; set; } = default!;
        [CustomField(MeetingProtocolMobileField.Secretary)]
        public AppointmentMobileDTO Secretary { get; set; } = default!;
        [CustomField(MeetingProtocolMobileField.AgendaItems)]
        public ICollection<MeetingAgendaItemMobileDTO> AgendaItems { get; set; } = default!;
        /// <summary>
        /// All decisions arrive as one string rather than a list.
        /// </summary>
        [CustomField(MeetingProtocolMobileField.Decisions)]
        public string MeetingDecisions { get; set; } = default!;
        [CustomField(MeetingProtocolMobileField.ProtocolNumber)]
        public string ProtocolNumber { get; set; }
        /// <summary>
        /// Tasks carry optional ProjectId and DirectionId values and each project carries an
        /// optional DirectionId, while projects and directions are listed here with their own Id.
        /// </summary>
        [CustomField(MeetingProtocolMobileField.ProtocolTasks)]
        public List<MeetingProtocolTaskMobileDTO> Tasks { get; set; } = default!;
        [CustomField(MeetingProtocolMobileField.ProtocolTaskProjects)]
        public List<MeetingProtocolTaskProjectMobileDTO> TaskProjects { get; set; } = default!;
        [CustomField(MeetingProtocolMobileField.ProtocolTaskDirections)]
        public List<MeetingProtocolTaskDirectionMobileDTO> TaskDirections { get; set; } = default!;
        [CustomField(MeetingProtocolMobileField.ParticipantsViewModeInTemplate)]
        public MeetingProtocolParticipantsViewMode ParticipantsViewModeInTemplate { get; set; } = default!;
    }
}
