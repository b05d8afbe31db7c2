/*
 * Maps ImplementationDelegationRule to and from its API DTO. On the way out it reduces the
 * granter, appointments, org units and org groups to ids, and on the way in it rebuilds them from
 * ids.
 */
using System;
using System.Collections.Generic;
using Demands.Core.Converters.PublicApi;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.DTO;
using System.Linq;
using AutoMapper;

namespace Demands.Core.Converters.PublicApi;
public class ImplementationDelegationRuleApiDTOConverter : AutomapperApiDTOConverter<ImplementationDelegationRule, ImplementationDelegationRuleApiDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<ImplementationDelegationRule, ImplementationDelegationRuleApiDTO> config)
    {
        base.ConfigureToDTO(config);
        // For GranterAppointmentId and OrgGroupsIds, the whole Granter and OrgGroups objects are
        // handed over, typed by the generic argument, and AutoMapper converts them to the id
        // members' types. Appointments and org units are projected to Id explicitly.
        config.ForMember(x => x.GranterAppointmentId, x => x.MapFrom<Appointment>(
                (r, _) => r.Granter))
            .ForMember(x => x.AppointmentsIds, x => x.MapFrom(
                (r, _) => r.Appointments.Select(b => b.Id)))
            .ForMember(x => x.OrgUnitsIds, x => x.MapFrom(
                (r, _) => r.OrgUnits.Select(u => u.Id)))
            .ForMember(x => x.OrgGroupsIds, x => x.MapFrom<List<OrgGroup>>(
                (r, _) => r.OrgGroups));
    }
    
    protected override void ConfigureFromDTO(IMappingExpression<ImplementationDelegationRuleApiDTO, ImplementationDelegationRule> config)
    {
        base.ConfigureFromDTO(config);
        
        // On the way in, each appointment and org unit id becomes an object through ToAppointment
        // or ToOrgUnit. Granter and OrgGroups receive the raw Guid values for AutoMapper to
        // convert.
        config.ForMember(x => x.Granter, x => x.MapFrom<Guid>(
                (r, _) => r.GranterAppointmentId))
            .ForMember(x => x.Appointments, x => x.MapFrom<IEnumerable<Appointment>>(
                (r, _) => r.AppointmentsIds.Select(id => id.ToAppointment())))
            .ForMember(x => x.OrgUnits, x => x.MapFrom<IEnumerable<OrgUnit>>(
                (r, _) => r.OrgUnitsIds.Select(id => id.ToOrgUnit())))
            .ForMember(x => x.OrgGroups, x => x.MapFrom<List<Guid>>(
                (r, _) => r.OrgGroupsIds));
    }

}
