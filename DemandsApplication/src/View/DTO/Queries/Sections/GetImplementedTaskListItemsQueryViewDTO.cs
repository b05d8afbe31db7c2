/*
 * Has the same fields as the document list row query, but for implemented task rows. Tokens is
 * typed as the core IToken interface, which TokenViewDTO implements.
 */
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Search;
using Demands.Core.Model.Search;

namespace Demands.Application.View.DTO.Queries.Sections;

public class GetImplementedTaskListItemsQueryViewDTO : QueryViewDTO
{
	public Guid DocumentId { get; set; }

	public Guid TabId { get; set; }

	public IReadOnlyList<IToken> Tokens { get; set; }

	public string Group { get; set; }
}
