/*
 * Adds to the base mapping of delegation rules: outward the granter becomes its Id, and inward
 * that Id is turned back into an appointment with ToAppointment.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.DTO;

namespace Demands.Core.Converters.PublicApi.Documents
{
	public class ApprovementDelegationRuleApiDTOConverter : AutomapperApiDTOConverter<ApprovementDelegationRule, ApprovementDelegationRuleApiDTO>
	{
		protected override void ConfigureToDTO(IMappingExpression<ApprovementDelegationRule, ApprovementDelegationRuleApiDTO> config)
		{
			base.ConfigureToDTO(config);
			config = config
					.ForMember(x => x.GranterAppointmentId, x => x.MapFrom((r, _) => r.Granter.Id))
					.ForMember(x => x.AppointmentId, x => x.MapFrom((r, _) => r.Appointment));
		}
		protected override void ConfigureFromDTO(IMappingExpression<ApprovementDelegationRuleApiDTO, ApprovementDelegationRule> config)
		{
			base.ConfigureFromDTO(config);
			// The appointment member gets no conversion of its own here, so turning its value into
			// the other type is left to the maps registered for those types.
			config = config
					.ForMember(x => x.Granter, x => x.MapFrom((r, _) => r.GranterAppointmentId.ToAppointment()))
					.ForMember(x => x.Appointment, x => x.MapFrom((r, _) => r.AppointmentId));
		}
	}
}
