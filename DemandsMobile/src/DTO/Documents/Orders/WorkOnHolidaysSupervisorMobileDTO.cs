/*
 * A holiday work supervisor: an id, an appointment and a labor protection certificate, with both
 * references null until assigned.
 */
using Demands.Mobile.DTO.Employee;
using System;
namespace Demands.Mobile.DTO.Documents.Orders
{
    public class WorkOnHolidaysSupervisorMobileDTO : MobileDTO
    {
        public Guid Id { get; set; }
        public AppointmentMobileDTO Appointment { get; set; } = default!;
        public LaborProtectionCertificateMobileDTO Certificate { get; set; } = default!;
    }
}
