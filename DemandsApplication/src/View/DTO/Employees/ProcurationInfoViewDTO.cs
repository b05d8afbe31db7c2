/*
 * Identifies a procuration by id only, with no other fields.
 */
namespace Demands.Application.View.DTO.Employees;

public class ProcurationInfoViewDTO : ViewDTO
{
	public Guid Id { get; set; }
}
