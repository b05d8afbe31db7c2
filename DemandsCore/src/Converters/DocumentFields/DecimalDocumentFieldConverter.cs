/*
 * Gives a decimal document field a mobile conversion that returns the value unchanged in both
 * directions, extending the Public decimal converter.
 */
using Demands.Application;
using Demands.Application.Mobile;
using Demands.Core.Data.DTO;
using Demands.Mobile.DTO;


namespace Demands.Core.Converters.DocumentFields
{
    public class DecimalDocumentFieldConverter : Public.DocumentFields.DecimalDocumentFieldConverter, IDocumentFieldMobileConverter
    {
        public DecimalDocumentFieldConverter(
            bool disableViewConvert = false,
            bool disableApiConvert = false,
            bool disableMobileConvert = false) : base(disableViewConvert, disableApiConvert)
        {
            // The first two flags configure the base converter, and the third is only exposed
            // through DisableMobileConvert.
            DisableMobileConvert = disableMobileConvert;
        }

        public bool DisableMobileConvert { get; }

        public object ToMobileDTO(object value)
        {
            return value;
        }

        public object FromMobileDTO(object value)
        {
            return value;
        }
    }
}
