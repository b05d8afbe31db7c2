/*
 * Maps document control seats to and from data DTOs, storing the Supervisor appointment as its Id
 * and rebuilding it from that Id when reading back.
 */
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Data.Extensions;
using Demands.Core.Model;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.Data
{
    public class DocumentControlSeatDataDTOConverter : AutomapperDataDTOConverter<DocumentControlSeat, DocumentControlSeatDataDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<DocumentControlSeat, DocumentControlSeatDataDTO> config)
        {
            base.ConfigureToDTO(config);

            // Only the Id goes into the DTO, so the Supervisor must be set before mapping.
            config.ForMember(x => x.SupervisorAppointmentId, x => x.MapFrom((s, _) => s.Supervisor.Id));
        }

        protected override void ConfigureFromDTO(IMappingExpression<DocumentControlSeatDataDTO, DocumentControlSeat> config)
        {
            base.ConfigureFromDTO(config);

            // The Supervisor comes from GetAppointment on the stored Id alone; no other Supervisor
            // data is in the DTO.
            config.ForMember(x => x.Supervisor, x => x.MapFrom((s, _) => s.SupervisorAppointmentId.GetAppointment()));
        }
    }
}
