/*
 * Holds one contractor contact as a free-form type string and a value string.
 */
namespace Demands.Mobile.DTO.Documents.Contractors
{
    public class ContractorContactMobileDTO : MobileDTO
    {
        public string Type { get; set; }

        public string Value { get; set; }
    }
}
