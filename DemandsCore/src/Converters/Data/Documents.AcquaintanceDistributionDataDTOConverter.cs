/*
 * Configures two-way AutoMapper conversion between an acquaintance distribution and its API DTO.
 * Appointment and org unit collections go out as lists of ids and are rebuilt from those ids on
 * the way back.
 */
using System.Linq;
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.Data;

/// <summary>
/// Конвертер распределения ознакомления для передачи в API.
/// </summary>
public class AcquaintanceDistributionDataDTOConverter : AutomapperDataDTOConverter<AcquaintanceDistribution, AcquaintanceDistributionDataDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<AcquaintanceDistribution, AcquaintanceDistributionDataDTO> config)
    {
        base.ConfigureToDTO(config);
        // Each item is reduced to its Id, so the DTO carries no nested objects, and an empty
        // collection gives an empty id list.
        config.ForMember(x => x.AppointmentIds, x => x.MapFrom(d => d.Appointments.Select(a => a.Id)));
        config.ForMember(x => x.OrgUnitIds, x => x.MapFrom(d => d.OrgUnits.Select(a => a.Id)));
    }

    protected override void ConfigureFromDTO(IMappingExpression<AcquaintanceDistributionDataDTO, AcquaintanceDistribution> config)
    {
        base.ConfigureFromDTO(config);
        // For this to work, AutoMapper must have a map from the id type back to the entity type.
        config.ForMember(x => x.Appointments, x => x.MapFrom(d => d.AppointmentIds));
        config.ForMember(x => x.OrgUnits, x => x.MapFrom(d => d.OrgUnitIds));
    }
}
