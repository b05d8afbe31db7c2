/*
 * Holds a contractor's structured postal address, in which every part from country down to zip
 * code is an optional string.
 */
namespace Demands.Mobile.DTO.Documents.Contractors
{
    public class ContractorAddressMobileDTO : MobileDTO
    {
        public string? Country { get; set; }

        public string? Region { get; set; }

        public string? Locality { get; set; }

        public string? Street { get; set; }

        public string? House { get; set; }

        public string? ZipCode { get; set; }
    }
}
