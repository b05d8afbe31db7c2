/*
 * Converts implementation delegation rules to and from their data DTOs on top of the base
 * AutoMapper converter, whose setup runs first in each direction. Going out, the granter becomes
 * its id and the appointment, org unit and org group collections go to the id collections. Coming
 * back, each id member is handed to the matching entity member, and AutoMapper's registered maps
 * do the element conversion.
 */
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Core.Converters.Data;

public class ImplementationDelegationRuleDataDTOConverter : AutomapperDataDTOConverter<ImplementationDelegationRule, ImplementationDelegationRuleDataDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<ImplementationDelegationRule, ImplementationDelegationRuleDataDTO> config)
    {
        base.ConfigureToDTO(config);
        // The granter is required: a null Granter makes this lambda throw while mapping, rather
        // than giving a null GranterId.
        config.ForMember(x => x.GranterId, x => x.MapFrom((entity, dataDTO, value) => entity.Granter.Id));
        config.ForMember(x => x.AppointmentsIds, x => x.MapFrom((entity, dataDTO, value) => entity.Appointments));
        config.ForMember(x => x.OrgUnitsIds, x => x.MapFrom((entity, dataDTO, value) => entity.OrgUnits));
        config.ForMember(x => x.OrgGroupsIds, x => x.MapFrom((entity, dataDTO, value) => entity.OrgGroups));
    }

    protected override void ConfigureFromDTO(IMappingExpression<ImplementationDelegationRuleDataDTO, ImplementationDelegationRule> config)
    {
        base.ConfigureFromDTO(config);
        // Only the raw id is supplied here, so the Granter object comes from AutoMapper's
        // conversion of that id type.
        config.ForMember(x => x.Granter, x => x.MapFrom((dataDTO, entity, value) => dataDTO.GranterId));
        config.ForMember(x => x.Appointments, x => x.MapFrom((dataDTO, entity, value) => dataDTO.AppointmentsIds));
        config.ForMember(x => x.OrgUnits, x => x.MapFrom((dataDTO, entity, value) => dataDTO.OrgUnitsIds));
        config.ForMember(x => x.OrgGroups, x => x.MapFrom((dataDTO, entity, value) => dataDTO.OrgGroupsIds));
    }
}
