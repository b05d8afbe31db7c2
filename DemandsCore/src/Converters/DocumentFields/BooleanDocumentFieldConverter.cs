/*
 * Gives a boolean document field a mobile conversion that passes the value through unchanged in
 * both directions, alongside the conversion of the Public base converter.
 */
using Demands.Application;
using Demands.Application.Mobile;
using Demands.Core.Data.DTO;
using Demands.Mobile.DTO;

namespace Demands.Core.Converters.DocumentFields
{
    public class BooleanDocumentFieldConverter : Public.DocumentFields.BooleanDocumentFieldConverter, IDocumentFieldMobileConverter
    {
        public BooleanDocumentFieldConverter(
            bool disableViewConvert = false,
            bool disableApiConvert = false,
            bool disableMobileConvert = false) : base(disableViewConvert, disableApiConvert)
        {
            // The view and API flags go to the base constructor, and only the mobile flag is
            // stored here.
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
