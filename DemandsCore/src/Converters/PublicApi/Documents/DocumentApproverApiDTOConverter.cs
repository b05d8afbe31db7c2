/*
 * Configures two-way AutoMapper mapping between DocumentApprover and its API DTO on top of the
 * base conventions. Inbound, the appointment is rebuilt from its id and the read-only flags are
 * ignored; outbound, it is reduced to its id.
 */
using AutoMapper;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.DTO.DocumentDetails;
using Demands.Application.Api;
using Demands.Services;
using Solo;
using System.Linq.Expressions;

namespace Demands.Core.Converters.PublicApi.Documents
{
    public class DocumentApproverApiDTOConverter :
        AutomapperApiDTOConverter<DocumentApprover, DocumentApproverApiDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<DocumentApproverApiDTO, DocumentApprover> config)
        {
            base.ConfigureFromDTO(config);
            // The DTO carries only AppointmentId, so Organization.ToAppointment resolves the
            // appointment from it.
            config.ForMember(x => x.Appointment, x => x.MapFrom(dto => Organization.ToAppointment(dto.AppointmentId)));
            config.ForMember(x => x.IsOrderReadOnly, x => x.Ignore());
            config.ForMember(x => x.IsReadOnly, x => x.Ignore());
        }

        protected override void ConfigureToDTO(IMappingExpression<DocumentApprover, DocumentApproverApiDTO> config)
        {
            base.ConfigureToDTO(config);
            // A missing appointment gives a null id instead of throwing.
            config.ForMember(x => x.AppointmentId, x => x.MapFrom((obj, dto) => obj.Appointment?.Id));
        }
    }
}
