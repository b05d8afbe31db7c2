/*
 * Maps contractor bank accounts to and from the mobile DTO with only the base converter's default
 * setup.
 */
using AutoMapper;
using Demands.Core.Model.Contractors;
using Demands.Mobile.DTO.Documents.Contractors;

namespace Demands.Core.Converters.Mobile.Contractors
{
    public class ContractorBankAccountMobileDTOConverter : AutomapperMobileDTOConverter<ContractorBankAccount, ContractorBankAccountMobileDTO>
    {
    }
}
