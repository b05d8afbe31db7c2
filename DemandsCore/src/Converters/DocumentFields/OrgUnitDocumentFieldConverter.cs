/*
 * Converts a single org-unit document field to and from its mobile DTO, adding mobile conversion
 * to the Public org-unit converter.
 */
using Demands.Application;
using Demands.Application.Mobile;
using Demands.Core.Data.DTO;
using Demands.Core.Model.Organization;
using Demands.Mobile.DTO.Employee;


namespace Demands.Core.Converters.DocumentFields
{
    public class OrgUnitDocumentFieldConverter : Public.DocumentFields.OrgUnitDocumentFieldConverter, IDocumentFieldMobileConverter
    {
        public OrgUnitDocumentFieldConverter(
            bool disableViewConvert = false,
            bool disableApiConvert = false,
            bool disableMobileConvert = false) : base(disableViewConvert, disableApiConvert)
        {
            DisableMobileConvert = disableMobileConvert;
        }

        public bool DisableMobileConvert { get; }

        public object ToMobileDTO(object value)
        {
            // A null unit gives null through the null-conditional call.
            return ((OrgUnit)value)?.ToMobileDTO();
        }

        public object FromMobileDTO(object value)
        {
            // Only the DTO's Id is used, and the unit is found again through
            // Organization.ToOrgUnit.
            return value == null
                ? null
                : Organization.ToOrgUnit(((OrgUnitMobileDTO)value).Id);
        }
    }
}
