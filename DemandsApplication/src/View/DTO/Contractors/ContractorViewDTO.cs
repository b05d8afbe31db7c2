/*
 * Contractor view with an id, an IsNew flag and the address as one display string.
 */
namespace Demands.Application.View.DTO.Contractors;

public class ContractorViewDTO : ViewDTO
{
	public Guid Id { get; set; }

	public bool IsNew { get; set; }

	public string AddressDisplayString { get; set; }
}
