/*
 * Configures two-way AutoMapper conversion between a delegation rule and its API DTO, where the
 * granter and the appointment travel as appointment ids.
 */
using Demands.Core.Data.DTO;
using AutoMapper;
using Demands.Core.Model;

namespace Demands.Core.Converters.Data;


/// <summary>
/// Конвертер правила делегирования для передачи в API.
/// </summary>
public class ApprovementDelegationRuleDataDTOConverter : AutomapperDataDTOConverter<ApprovementDelegationRule, ApprovementDelegationRuleDataDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<ApprovementDelegationRule, ApprovementDelegationRuleDataDTO> config)
    {
        base.ConfigureToDTO(config);

        // Whole Granter and Appointment objects are given as sources for id members, so the mapper
        // must know how to turn an appointment into its id.
        config.ForMember(x => x.GranterAppointmentId, x => x.MapFrom(r => r.Granter))
            .ForMember(x => x.AppointmentId, x => x.MapFrom(r => r.Appointment));
    }

    protected override void ConfigureFromDTO(IMappingExpression<ApprovementDelegationRuleDataDTO, ApprovementDelegationRule> config)
    {
        base.ConfigureFromDTO(config);

        // This direction needs the matching conversion from an id back to an appointment.
        config.ForMember(x => x.Granter, x => x.MapFrom(r => r.GranterAppointmentId))
            .ForMember(x => x.Appointment, x => x.MapFrom(r => r.AppointmentId));
    }
}
