/*
 * Holds a stamp value in Base64Value text and an organization short name.
 */
namespace Demands.Mobile.DTO
{
    public class OrganizationStampMobileDTO : MobileDTO
    {
        public string Base64Value { get; set; }

        public string OrganizationShortName { get; set; }
    }
}
