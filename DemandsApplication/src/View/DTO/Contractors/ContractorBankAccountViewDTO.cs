/*
 * Declares an empty contractor view type with no members beyond ViewDTO.
 */
namespace Demands.Application.View.DTO.Contractors;

public class ContractorBankAccountViewDTO : ViewDTO
{
}
