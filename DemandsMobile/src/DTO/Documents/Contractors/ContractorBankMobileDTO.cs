/*
 * Holds the bank details for a contractor account: name, identifier code and correspondent
 * account, all optional.
 */
namespace Demands.Mobile.DTO.Documents.Contractors
{
    public class ContractorBankMobileDTO : MobileDTO
    {
        public string? BankName { get; set; }

        public string? BankIdentifierCode { get; set; }

        public string? CorrespondentAccountNumber { get; set; }
    }
}
