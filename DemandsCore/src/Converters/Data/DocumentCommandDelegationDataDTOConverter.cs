/*
 * Maps command delegations to and from data DTOs, reducing the Granter appointment to its Id on
 * the way out and rebuilding it from that Id on the way in.
 */
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.Data
{
    public class DocumentCommandDelegationDataDTOConverter : AutomapperDataDTOConverter<DocumentCommandDelegation, DocumentCommandDelegationDataDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<DocumentCommandDelegation, DocumentCommandDelegationDataDTO> config)
        {
            base.ConfigureToDTO(config);

            // Only the Id is stored, so the Granter must be set before mapping.
            config.ForMember(x => x.GranterAppointmentId, x => x.MapFrom((s, _) => s.Granter.Id));
        }

        protected override void ConfigureFromDTO(IMappingExpression<DocumentCommandDelegationDataDTO, DocumentCommandDelegation> config)
        {
            base.ConfigureFromDTO(config);

            // Granter is rebuilt with ToAppointment from the stored Id alone; no other Granter
            // data is in the DTO.
            config.ForMember(x => x.Granter, x => x.MapFrom((s, _) => s.GranterAppointmentId.ToAppointment()));
        }
    }
}
