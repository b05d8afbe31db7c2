/*
 * Converts a document field that holds a list of appointments between model and mobile forms,
 * adding mobile conversion to the Public base converter. Outgoing items map one to one, and
 * incoming items are found again by their Id.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Application;
using Demands.Application.Mobile;
using Demands.Core.Model.Organization;
using Demands.Mobile.DTO.Employee;

namespace Demands.Core.Converters.DocumentFields
{
    public class AppointmentListDocumentFieldConverter : Public.DocumentFields.AppointmentListDocumentFieldConverter, IDocumentFieldMobileConverter
    {
        public AppointmentListDocumentFieldConverter(
            bool disableViewConvert = false,
            bool disableApiConvert = false,
            bool disableMobileConvert = false) : base(disableViewConvert, disableApiConvert)
        {
            DisableMobileConvert = disableMobileConvert;
        }

        public bool DisableMobileConvert { get; }

        public object ToMobileDTO(object value)
        {
            return ((List<Appointment>)value).Select(x => x.ToMobileDTO()).ToList();
        }

        public object FromMobileDTO(object value)
        {
            // Only each DTO's Id is read, and the items keep their input order.
            return ((List<AppointmentMobileDTO>)value).Select(x => Organization.GetAppointment(x.Id)).ToList();
        }
    }
}
