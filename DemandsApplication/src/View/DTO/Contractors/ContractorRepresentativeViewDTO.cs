/*
 * Declares an empty contractor view type; it adds nothing to ViewDTO.
 */
namespace Demands.Application.View.DTO.Contractors;

public class ContractorRepresentativeViewDTO : ViewDTO
{
}
