/*
 * Maps tabs to view DTOs in one direction only, deriving the counter from the attention items.
 */
using Demands.Application.View.DTO.Search;
using Demands.Core.Model.Search;
using System.Linq;

namespace Demands.Core.Converters.View.Documents;

public class TabViewDTOConverter : AutomapperViewDTOConverter<Tab, TabViewDTO>
{
	protected override bool OnlyConvertToDTO => true;
	
	protected override void ConfigureToDTO(AutoMapper.IMappingExpression<Tab, TabViewDTO> config)
	{
		base.ConfigureToDTO(config);
		// Counter is null rather than zero when there are no attention items; three ids give a
		// counter of 3.
		config.ForMember(x => x.Counter, x => x.MapFrom(t => t.AttentionItemIds.Any() ? t.AttentionItemIds.Count : (int?)null));
	}
} 
