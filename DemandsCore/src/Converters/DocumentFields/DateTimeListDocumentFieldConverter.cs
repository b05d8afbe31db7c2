/*
 * Passes a list of date-time values through unchanged in both mobile directions, adding this to
 * the conversion of the Public list converter.
 */
using Demands.Application;
using Demands.Application.Mobile;
using Demands.Mobile.DTO;

namespace Demands.Core.Converters.DocumentFields
{
    public class DateTimeListDocumentFieldConverter : Public.DocumentFields.DateTimeListDocumentFieldConverter, IDocumentFieldMobileConverter
    {
        public DateTimeListDocumentFieldConverter(
            bool disableViewConvert = false,
            bool disableApiConvert = false,
            bool disableMobileConvert = false) : base(disableViewConvert, disableApiConvert)
        {
            DisableMobileConvert = disableMobileConvert;
        }

        public bool DisableMobileConvert { get; }

        public object ToMobileDTO(object value)
        {
            // The same list instance is returned: no copy is made and its items are not converted.
            return value;
        }

        public object FromMobileDTO(object value)
        {
            return value;
        }
    }
}
