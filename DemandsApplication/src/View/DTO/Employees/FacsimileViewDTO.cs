/*
 * A facsimile carried as one string value; its format is not defined here.
 */
namespace Demands.Application.View.DTO.Employees;

public class FacsimileViewDTO : ViewDTO
{
	public string Value { get; set; }
}
