/*
 * Passes a list of strings through unchanged in both mobile directions, adding this to the
 * conversion of the Public string-list converter.
 */
using Demands.Application;
using Demands.Application.Mobile;
using Demands.Core.Data.DTO;
using Demands.Mobile.DTO;

namespace Demands.Core.Converters.DocumentFields
{
    public class StringListDocumentFieldConverter : Public.DocumentFields.StringListDocumentFieldConverter, IDocumentFieldMobileConverter
    {
        public StringListDocumentFieldConverter(
            bool disableViewConvert = false,
            bool disableApiConvert = false,
            bool disableMobileConvert = false) : base(disableViewConvert, disableApiConvert)
        {
            DisableMobileConvert = disableMobileConvert;
        }
        
        public bool DisableMobileConvert { get; }

        public object ToMobileDTO(object value)
        {
            // The same list instance is returned, and its items are neither copied nor altered.
            return value;
        }

        public object FromMobileDTO(object value)
        {
            return value;
        }
    }
}
