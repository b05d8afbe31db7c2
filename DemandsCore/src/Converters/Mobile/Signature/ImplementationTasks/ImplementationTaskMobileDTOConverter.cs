/*
 * Maps an implementation task to its mobile DTO in one direction only, leaving the state, badges,
 * controllers and implementor views unset. A Guid is turned back into a task by searching the
 * document that the caller places into the mapping context under the "Document" key.
 */
using System;
using System.Linq;
using AutoMapper;
using Demands.Core.Converters.Mobile.Employee;
using Demands.Core.Model.Documents;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Signatures.Implementations;

namespace Demands.Core.Converters.Mobile.Signature.ImplementationTasks
{
    public class ImplementationTaskMobileDTOConverter : AutomapperMobileDTOConverter<ImplementationTask, ImplementationTaskMobileDTO>
    {
        protected override bool OnlyConvertToDTO => true;

        public override void Configure(MapperConfigurationExpression config)
        {
            base.Configure(config);

            // The Items entry must be present and must hold a Document; otherwise the lookup or
            // the cast fails.
            config.CreateMap<Guid, ImplementationTask>()
                .ConvertUsing((dto, x, c) => Get((Document) c.Items!["Document"], dto));
        }

        protected override void ConfigureToDTO(IMappingExpression<ImplementationTask, ImplementationTaskMobileDTO> config)
        {
            config
                .ForMember(x => x.ImplementationState, x => x.Ignore())
                .ForMember(x => x.Badges, x => x.Ignore())
                .ForMember(x => x.Controllers, x => x.Ignore())
                .ForMember(x => x.CompactViewImplementorsAppointments, x => x.Ignore())
                .ForMember(x => x.CompactViewImplementorsOrgUnits, x => x.Ignore())
                .ForMember(x => x.DetailedViewImplementors, x => x.Ignore());
        }

        private ImplementationTask Get(Document document, Guid? id)
        {
            // Yields null when no task has the id, and throws if several tasks share it.
            return document.ImplementationTasks.SingleOrDefault(x => x.Id == id);
        }
    }
}
