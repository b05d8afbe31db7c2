/*
 * Maps discussion message info to and from its data DTO. Readers are stored in the DTO as employee
 * IDs, and employee objects are rebuilt from those IDs when mapping back. All other members follow
 * the base configuration.
 */
using AutoMapper;
using Demands.Core.Model.Discussion;
using Demands.Core.Data.DTO;

namespace Demands.Core.Converters.Data.Discussion;

public class DiscussionMessageInfoDataDTOConverter : AutomapperDataDTOConverter<DiscussionMessageInfo, DiscussionMessageInfoDataDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<DiscussionMessageInfo, DiscussionMessageInfoDataDTO> config)
    {
        base.ConfigureToDTO(config);

        config.ForMember(x => x.ReadersEmployeesIds, x => 
            x.MapFrom((m, _) => m.ReadersEmployees.Select(e => e.Id)));
    }

    protected override void ConfigureFromDTO(IMappingExpression<DiscussionMessageInfoDataDTO, DiscussionMessageInfo> config)
    {
        base.ConfigureFromDTO(config);
        
        // Each ID is turned back into an employee through ToEmployee, keeping the order of the
        // list.
        config.ForMember(x => x.ReadersEmployees, x => 
            x.MapFrom((m, _) => m.ReadersEmployeesIds.Select(id => id.ToEmployee())));
    }
}
