/*
 * Pairs an optional bank with an optional account number for a contractor.
 */
namespace Demands.Mobile.DTO.Documents.Contractors
{
    public class ContractorBankAccountMobileDTO : MobileDTO
    {
        public ContractorBankMobileDTO? Bank { get; set; }

        public string? AccountNumber { get; set; }
    }
}
