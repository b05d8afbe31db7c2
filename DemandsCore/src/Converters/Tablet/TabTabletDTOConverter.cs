/*
 * A one-way Tab-to-DTO map that keeps the base configuration and adds a counter of attention
 * items.
 */
using AutoMapper;
using Demands.Core.Converters;
using Demands.Core.Model.Search;
using Demands.Tablet.DTO.Search;

namespace Demands.Core.Converters.Tablet;

public class TabTabletDTOConverter : AutomapperTabletDTOConverter<Tab, TabTabletDTO>
{
    protected override bool OnlyConvertToDTO => true;

    protected override void ConfigureToDTO(IMappingExpression<Tab, TabTabletDTO> config)
    {
        base.ConfigureToDTO(config);
            
        // Counter is the size of the AttentionItemIds collection, so a tab holding three ids gets
        // Counter 3.
        config.ForMember(x => x.Counter, x => x.MapFrom(t => t.AttentionItemIds.Count));
    }
}
