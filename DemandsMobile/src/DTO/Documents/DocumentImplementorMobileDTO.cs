/*
 * Pairs an implementor's appointment with an identifier and a free-text purpose; Appointment and
 * Purpose start null.
 */
using Demands.Mobile.DTO.Employee;
using System;
namespace Demands.Mobile.DTO.Documents
{
    public class DocumentImplementorMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }
        public AppointmentMobileDTO Appointment { get; set; } = default!;
        public string Purpose { get; set; }
    }
}
