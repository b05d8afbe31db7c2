/*
 * Maps contractor bank accounts to and from view DTOs using only the inherited mapping
 * configuration.
 */
namespace Demands.Core.Converters.View.Contractors;

using Model.Contractors;
using Application.View.DTO.Contractors;

public class ContractorBankAccountViewDTOConverter : AutomapperViewDTOConverter<ContractorBankAccount,
    ContractorBankAccountViewDTO>
{
}
