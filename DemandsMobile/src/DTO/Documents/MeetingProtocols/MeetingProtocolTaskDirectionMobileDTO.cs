/*
 * A task direction with its id, its name and a single responsible appointment, which starts null.
 */
using Demands.Mobile.DTO.Employee;
using System;
namespace Demands.Mobile.DTO.Documents.MeetingProtocols
{
    public class MeetingProtocolTaskDirectionMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }
        public AppointmentMobileDTO Responsible { get; set; }
        public string Name { get; set; }
    }
}
