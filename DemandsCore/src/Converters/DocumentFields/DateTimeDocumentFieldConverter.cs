/*
 * Gives a date-time document field a mobile conversion that returns the value as is, so the mobile
 * side gets the same object the model holds.
 */
using Demands.Application;
using Demands.Application.Mobile;
using Demands.Core.Data.DTO;
using Demands.Mobile.DTO;


namespace Demands.Core.Converters.DocumentFields
{
    public class DateTimeDocumentFieldConverter : Public.DocumentFields.DateTimeDocumentFieldConverter, IDocumentFieldMobileConverter
    {
        public DateTimeDocumentFieldConverter(
            bool disableViewConvert = false,
            bool disableApiConvert = false,
            bool disableMobileConvert = false) : base(disableViewConvert, disableApiConvert)
        {
            DisableMobileConvert = disableMobileConvert;
        }

        public bool DisableMobileConvert { get; }

        public object ToMobileDTO(object value)
        {
            return value;
        }

        /// <summary>
        /// Incoming values are not parsed or checked; whatever the mobile layer supplies is
        /// returned.
        /// </summary>
        public object FromMobileDTO(object value)
        {
            return value;
        }
    }
}
