/*
 * Gives a string document field a mobile conversion that returns the value unchanged in both
 * directions, extending the Public string converter.
 */
using Demands.Application;
using Demands.Application.Mobile;
using Demands.Core.Data.DTO;
using Demands.Mobile.DTO;
using Solo;


namespace Demands.Core.Converters.DocumentFields
{
    public class StringDocumentFieldConverter : Public.DocumentFields.StringDocumentFieldConverter, IDocumentFieldMobileConverter
    {
        public StringDocumentFieldConverter(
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
        /// No trimming or length check is applied; the incoming value is returned as is.
        /// </summary>
        public object FromMobileDTO(object value)
        {
            return value;
        }
    }
}
