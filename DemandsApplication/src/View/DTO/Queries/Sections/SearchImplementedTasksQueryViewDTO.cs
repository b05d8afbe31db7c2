/*
 * An implemented-task search with the same fields as the document search. Skip and Count are plain
 * ints and stay 0 when unset.
 */
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Search;

namespace Demands.Application.View.DTO.Queries.Sections;

public class SearchImplementedTasksQueryViewDTO : QueryViewDTO
{
	public Guid TabId { get; set; }

	public List<TokenViewDTO> Tokens { get; set; }

	public string Group { get; set; }

	public int Skip { get; set; }

	public int Count { get; set; }
}
