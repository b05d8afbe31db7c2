/*
 * Declares an empty contractor view type; it adds no members to ViewDTO.
 */
namespace Demands.Application.View.DTO.Contractors;

public class ContractorAddressViewDTO : ViewDTO
{
}
