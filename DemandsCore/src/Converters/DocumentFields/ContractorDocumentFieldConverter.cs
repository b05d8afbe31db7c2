/*
 * Converts a contractor document field to and from the summary ContractorMobileDTO. The other
 * conversions come from the Public contractor-details converter it derives from.
 */
using Demands.Application;
using Demands.Application.Mobile;
using Demands.Contractors;
using Demands.Mobile.DTO.Documents.Contractors;


namespace Demands.Core.Converters.DocumentFields
{
    public class ContractorDocumentFieldConverter : Public.DocumentFields.ContractorDetailsDocumentFieldConverter, IDocumentFieldMobileConverter
    {
        public ContractorDocumentFieldConverter(
            bool disableViewConvert = false,
            bool disableApiConvert = false,
            bool disableMobileConvert = false) : base(disableViewConvert, disableApiConvert)
        {
            DisableMobileConvert = disableMobileConvert;
        }

        public bool DisableMobileConvert { get; }

        public object ToMobileDTO(object value)
        {
            // Both directions use a null-conditional call, so a null field stays null instead of
            // throwing.
            return ((Model.Contractors.Contractor) value)?.ToMobileDTO();
        }

        public object FromMobileDTO(object value)
        {
            return ((ContractorMobileDTO)value)?.FromMobileDTO();
        }
    }
}
