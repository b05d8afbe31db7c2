/*
 * Extends the document download query with one participants view mode for the template.
 */
using Demands.Mobile.DTO.Documents.MeetingProtocols;

namespace Demands.Mobile.DTO.Queries
{
    public class DownloadMeetingProtocolQueryMobileDTO : DownloadDocumentQueryMobileDTO
    {
        public MeetingProtocolParticipantsViewMode ParticipantsViewModeInTemplate { get; set; }
    }
}
