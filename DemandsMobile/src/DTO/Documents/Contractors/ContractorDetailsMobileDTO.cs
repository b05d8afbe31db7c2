/*
 * Extends the contractor summary with tax and state registration numbers and a list of bank
 * accounts, which starts empty through its initializer.
 */
using System.Collections.Generic;

namespace Demands.Mobile.DTO.Documents.Contractors
{
    public class ContractorDetailsMobileDTO : ContractorMobileDTO
    {
        public string? TaxpayerIdentificationNumber { get; set; }

        public string? TaxRegistrationReasonCode { get; set; }

        public string? PrimaryStateRegistrationNumber { get; set; }

        public List<ContractorBankAccountMobileDTO> BankAccounts { get; set; } = new List<ContractorBankAccountMobileDTO>();
    }
}
