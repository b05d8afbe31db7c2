/*
 * String keys for meeting protocol custom fields, each referenced by the CustomField attribute of
 * a MeetingProtocolMobileDTO property.
 */
namespace Demands.Mobile.DTO.Documents.DocumentMobileFields
{
    /// <summary>
    /// Internal, since no access modifier is given.
    /// </summary>
    class MeetingProtocolMobileField
    {
        public const string ProtocolNumber = "protocolNumber";
        public const string MeetingDate = "meetingDate";
        public const string MeetingName = "meetingName";
        public const string Participants = "participants";
        public const string ProtocolTasks = "protocolTasks";
        public const string ProtocolTaskProjects = "protocolTaskProjects";
        public const string ProtocolTaskDirections = "protocolTaskDirections";
        public const string Secretary = "secretary";
        public const string Chairman = "chairman";
        public const string AgendaItems = "agendaItems";
        /// <summary>
        /// The constant is named Decisions but its value is meetingDecisions.
        /// </summary>
        public const string Decisions = "meetingDecisions";
        public const string ParticipantsViewModeInTemplate = "participantsViewModeInTemplate";
    }
}
