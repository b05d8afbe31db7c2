/*
 * Defines two-way AutoMapper maps between a DocumentImplementor and its public API DTO. Outbound,
 * the appointment and controllers are reduced to ids, and the task's text, title, number and
 * attachments are lifted onto the DTO. Inbound, ids are turned back into appointments and the task
 * is left unset.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Demands.Core.Converters.PublicApi;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.DTO.DocumentDetails;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;

namespace Demands.Core.Converters.PublicApi.Documents
{
    public class DocumentImplementorApiDTOConverter : AutomapperApiDTOConverter<DocumentImplementor, DocumentImplementationApiDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<DocumentImplementor, DocumentImplementationApiDTO> config)
        {
            base.ConfigureToDTO(config);
            
            // AppointmentId uses the function overload of MapFrom, so the null check is written
            // out with ?.; a missing appointment yields a null AppointmentId.
            config
                .ForMember(x => x.AppointmentId, x => x.MapFrom((obj, _) => obj.Appointment?.Id))
                .ForMember(x => x.ControllersAppointmentIds, obj => 
                    obj.MapFrom(obj => obj.Controllers.Select(a => a.Id).ToList())
                )
                .ForMember(x => x.Text, obj => obj.MapFrom(obj => obj.Task.Text))
                .ForMember(x => x.Title, obj => obj.MapFrom(obj => obj.Task.Title))
                .ForMember(x => x.Number, obj => obj.MapFrom(obj => obj.Task.Number))
                .ForMember(x => x.Attachments, obj => obj.MapFrom<List<Attachment>>(obj => obj.Task.Attachments));
        }
        
        protected override void ConfigureFromDTO(IMappingExpression<DocumentImplementationApiDTO, DocumentImplementor> config)
        {
            base.ConfigureFromDTO(config);
            // Task is ignored, so a DTO can change the appointment and controllers but never the
            // task's text, title, number or attachments. A missing AppointmentId gives a null
            // Appointment and is not converted.
            config
                .ForMember(x => x.Appointment,
                    x => x.MapFrom<Appointment?>(
                        (dto, _) => dto.AppointmentId.HasValue
                            ? dto.AppointmentId.Value.ToAppointment()
                            : null))
                .ForMember(x => x.Controllers, obj => obj
                    .MapFrom(dto => dto
                        .ControllersAppointmentIds
                        .Select(id => id.ToAppointment()))
                )
                .ForMember(x => x.Task, x => x.Ignore());
        }
    }
}
