/*
 * Converts a contractor-details document field to and from its mobile DTO, extending the Public
 * converter with the mobile direction.
 */
using Demands.Application;
using Demands.Application.Mobile;
using Demands.Mobile.DTO.Documents.Contractors;

namespace Demands.Core.Converters.DocumentFields
{
    public class ContractorDetailsDocumentFieldConverter : Public.DocumentFields.ContractorDetailsDocumentFieldConverter, IDocumentFieldMobileConverter
    {
        public ContractorDetailsDocumentFieldConverter(
            bool disableViewConvert = false,
            bool disableApiConvert = false,
            bool disableMobileConvert = false) : base(disableViewConvert, disableApiConvert)
        {
            DisableMobileConvert = disableMobileConvert;
        }

        public bool DisableMobileConvert { get; }

        public object ToMobileDTO(object value)
        {
            // The value is cast and handed straight to ToDetailsMobileDTO, with no
            // null-conditional in this direction.
            return ((Model.Contractors.Contractor)value).ToDetailsMobileDTO();
        }

        public object FromMobileDTO(object value)
        {
            // A null DTO yields null through the null-conditional call.
            return ((ContractorDetailsMobileDTO)value)?.FromMobileDTO();
        }
    }
}
