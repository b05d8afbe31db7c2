/*
 * Maps search queries in both directions. When mapping back from the view DTO, Employee and
 * CreateTime are ignored, so the DTO cannot set them and they keep the destination's values.
 */
using Demands.Application.View.DTO.Search;
using Demands.Core.Model.Search;
using System.Linq.Expressions;

namespace Demands.Core.Converters.View.Documents;

public class SearchQueryViewDTOConverter : AutomapperViewDTOConverter<SearchQuery, SearchQueryViewDTO>
{
	protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<SearchQueryViewDTO, SearchQuery> config)
	{
		base.ConfigureFromDTO(config);
		config.ForMember(x => x.Employee, x => x.Ignore())
			.ForMember(x => x.CreateTime, x => x.Ignore());
	}
}
