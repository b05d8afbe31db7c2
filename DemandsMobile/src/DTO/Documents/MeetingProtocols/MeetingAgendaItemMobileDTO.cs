/*
 * One agenda item: a title and its reports, where each report pairs a speaker with text.
 */
using System.Collections.Generic;
namespace Demands.Mobile.DTO.Documents.MeetingProtocols
{
    public class MeetingAgendaItemMobileDTO : MobileDTO
    {
        public string Title { get; set; }
        public List<MeetingReportMobileDTO> Reports { get; set; } = default!;
    }
}
