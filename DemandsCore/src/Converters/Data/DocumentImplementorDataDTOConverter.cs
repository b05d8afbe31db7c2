/*
 * Maps a document implementor to its storage DTO and back. On the way out, related organization
 * objects and the task are reduced to ids, and null-conditionals turn absent ones into null ids.
 * The task's title, text, number and attachments are not written on this path. On the way back,
 * those DTO fields rebuild the task in AfterMap, once the other members are mapped.
 */
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Data.Extensions;
using System.Linq;
using System.Threading.Tasks;
using Demands.Services;

namespace Demands.Core.Converters.Data
{
    public class DocumentImplementorDataDTOConverter : AutomapperDataDTOConverter<DocumentImplementor, DocumentImplementorDataDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<DocumentImplementor, DocumentImplementorDataDTO> config)
        {
            base.ConfigureToDTO(config);

            // Controllers has no null-conditional, unlike the single references; an empty
            // collection gives an empty id list.
            config
                .ForMember(x => x.AppointmentId, x => x.MapFrom((i, _) => i.Appointment?.Id))
                .ForMember(x => x.ControllersIds, x => x.MapFrom((i, _) => i.Controllers.Select(c => c.Id)))
                .ForMember(x => x.VerifierId, x => x.MapFrom((i, _) => i.Verifier?.Id))
                .ForMember(x => x.VerifierResponsibleId, x => x.MapFrom((i, _) => i.VerifierResponsible?.Id))
                .ForMember(x => x.TaskId, x => x.MapFrom((i, _) => i.Task?.Id))

                .ForMember(x => x.Title, x => x.Ignore())
                .ForMember(x => x.Text, x => x.Ignore())
                .ForMember(x => x.Number, x => x.Ignore())
                .ForMember(x => x.Attachments, x => x.Ignore())
            ;
        }

        protected override void ConfigureFromDTO(IMappingExpression<DocumentImplementorDataDTO, DocumentImplementor> config)
        {
            base.ConfigureFromDTO(config);

            config
                .ForMember(x => x.Controllers, x => x.MapFrom((i, _) => i.ControllersIds))
                .ForMember(x => x.Verifier, x => x.MapFrom((i, _) => i.VerifierId))
                .ForMember(x => x.VerifierResponsible, x => x.MapFrom((i, _) => i.VerifierResponsibleId))
                .ForMember(x => x.Appointment, x => x.MapFrom((i, _) => Converters.Organization.ToAppointment(i.AppointmentId)))

                .ForMember(x => x.Task, x => x.Ignore())

                .AfterMap(SetDocumentImplementorTask)
            ;
        }

        private static void SetDocumentImplementorTask(DocumentImplementorDataDTO dto, DocumentImplementor implementor)
        {
            // A null, empty or whitespace-only title means there is no task; for example, a Title
            // of "  " leaves Task untouched.
            if (!dto.Title.IsNullOrWhiteSpace())
            {
                implementor.Task = new ImplementationTask
                {
                    Title = dto.Title,
                    Number = dto.Number,
                    Text = dto.Text,
                    Attachments = dto.Attachments.Select(x => x.FromDataDTO()).ToList()
                };
            }
        }
    }
}
