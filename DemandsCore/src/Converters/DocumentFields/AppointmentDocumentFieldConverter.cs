/*
 * Adds mobile DTO conversion to the appointment field converter inherited from the public layer,
 * passing the view and API switches through to it. Mobile conversion works through the
 * appointment's Id in both directions.
 */
using Demands.Application;
using Demands.Application.Mobile;
using Demands.Mobile.DTO.Employee;

namespace Demands.Core.Converters.DocumentFields;

public class AppointmentDocumentFieldConverter
    : Public.DocumentFields.AppointmentDocumentFieldConverter, IDocumentFieldMobileConverter
{
    public AppointmentDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false,
        bool disableMobileConvert = false) : base(disableViewConvert, disableApiConvert)
    {
        DisableMobileConvert = disableMobileConvert;
    }

    public bool DisableMobileConvert { get; }

    public object ToMobileDTO(object value)
    {
        // Any value that is not an Appointment, null included, yields null rather than an
        // exception.
        if (value is not Model.Organization.Appointment appointment)
            return null;

        return appointment.ToMobileDTO();
    }

    /// <summary>
    /// A null DTO maps to null. Otherwise only the DTO's Id is used, so other fields sent by the
    /// client play no part in the result.
    /// </summary>
    public object FromMobileDTO(object value) => value != null ?
        ((AppointmentMobileDTO)value).Id.ToAppointment() :
        null;
}
