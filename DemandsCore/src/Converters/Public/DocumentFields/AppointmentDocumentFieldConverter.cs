/*
 * Links a single-appointment field to the organization's appointments. The value and both client
 * DTOs give their Id, and an id becomes an appointment again through Organization.GetAppointment.
 */
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Organization;
using Demands.DTO.Employee;

namespace Demands.Core.Converters.Public.DocumentFields;

/// <summary>A field holding an appointment (an employee in a post).</summary>
public class AppointmentDocumentFieldConverter : ReferenceDocumentFieldConverter<Appointment, AppointmentViewDTO, AppointmentApiDTO>
{
    public AppointmentDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false)
        : base(disableViewConvert, disableApiConvert)
    {
    }

    protected override Guid GetId(Appointment value) => value.Id;

    /// <summary>
    /// An empty or unknown id gives null rather than failing, so a stored appointment the
    /// organization no longer has reads as null.
    /// </summary>
    protected override Appointment Find(Guid id) => Organization.GetAppointment(id);

    protected override Guid GetViewDTOId(AppointmentViewDTO dto) => dto.Id;

    protected override Guid GetApiDTOId(AppointmentApiDTO dto) => dto.Id;
}
