/*
 * Pairs two strings, Type and Value, for one contractor contact; neither is checked here.
 */
namespace Demands.Application.View.DTO.Contractors;

public class ContractorContactViewDTO : ViewDTO
{
	public string Type { get; set; }

	public string Value { get; set; }
}
