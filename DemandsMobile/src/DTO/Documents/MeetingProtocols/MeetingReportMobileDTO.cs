/*
 * One report within an agenda item: the speaker and the text, both null until assigned.
 */
using Demands.Mobile.DTO.Employee;
namespace Demands.Mobile.DTO.Documents.MeetingProtocols
{
    public class MeetingReportMobileDTO : MobileDTO
    {
        public AppointmentMobileDTO Speaker { get; set; } = default!;
        public string Text { get; set; } = default!;
    }
}
