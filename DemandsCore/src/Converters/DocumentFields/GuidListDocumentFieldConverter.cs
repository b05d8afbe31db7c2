/*
 * Passes a list of Guids through unchanged in both mobile directions, adding this to the
 * conversion of the Public list converter.
 */
using Demands.Application;
using Demands.Application.Mobile;
using Demands.Core.Model.Organization;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Employee;

namespace Demands.Core.Converters.DocumentFields
{
    public class GuidListDocumentFieldConverter : Public.DocumentFields.GuidListDocumentFieldConverter, IDocumentFieldMobileConverter
    {
        public GuidListDocumentFieldConverter(
            bool disableViewConvert = false,
            bool disableApiConvert = false,
            bool disableMobileConvert = false) : base(disableViewConvert, disableApiConvert)
        {
            DisableMobileConvert = disableMobileConvert;
        }

        public bool DisableMobileConvert { get; }

        public object ToMobileDTO(object value)
        {
            // The same instance goes out: neither the list nor its items are copied or converted.
            return value;
        }

        public object FromMobileDTO(object value)
        {
            return value;
        }
    }
}
