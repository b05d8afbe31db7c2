/*
 * Asks for the profile history of one tab. Skip and Count are nullable here, so an omitted value
 * stays null rather than 0.
 */
using Demands.Application.View.DTO.Queries;

namespace Demands.Application.View.DTO.Queries.Users;

public class GetProfileHistoryQueryViewDTO : QueryViewDTO
{
	public Guid TabId { get; set; }

	public int? Skip { get; set; }

	public int? Count { get; set; }
}
