/*
 * Gives a numeric document field a mobile conversion that returns the value unchanged in both
 * directions, extending the Public number converter.
 */
using Demands.Application;
using Demands.Application.Mobile;
using Demands.Core.Data.DTO;
using Demands.Mobile.DTO;


namespace Demands.Core.Converters.DocumentFields
{
    public class NumberDocumentFieldConverter : Public.DocumentFields.NumberDocumentFieldConverter, IDocumentFieldMobileConverter
    {
        public NumberDocumentFieldConverter(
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
        /// The incoming value is neither parsed nor checked for a numeric type here.
        /// </summary>
        public object FromMobileDTO(object value)
        {
            return value;
        }
    }
}
