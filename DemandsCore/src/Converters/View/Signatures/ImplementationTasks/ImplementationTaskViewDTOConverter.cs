/*
 * Maps an implementation task to its view DTO in one direction, leaving the derived members
 * (state, badges, controllers, implementor views, effective deadline) unset by this map. It also
 * registers a conversion from a Guid to the ImplementationTask with that id. That conversion looks
 * the task up in the document placed in the mapping context under the key "Document", so any map
 * that relies on it must supply that item.
 */
using System;
using System.Linq;
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Core.Converters;
using Demands.Core.Converters.View;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;
using Demands.Application.View.DTO.Discussion;
using Demands.Application.View.DTO.Signatures;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model;
using Demands.Application.View.DTO.Registries;

namespace Demands.Core.Converters.View.Signatures.ImplementationTasks
{
    public class ImplementationTaskViewDTOConverter : AutomapperViewDTOConverter<ImplementationTask, ImplementationTaskViewDTO>
    {
        protected override bool OnlyConvertToDTO
        {
            get { return true; }
        }

        public override void Configure(MapperConfigurationExpression config)
        {
            base.Configure(config);

            // Callers must put the document in the mapping options' Items. Without the "Document"
            // key the indexer throws, and a value of another type fails the cast.
            config.CreateMap<Guid, ImplementationTask>()
                .ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto));
        }

        protected override void ConfigureToDTO(IMappingExpression<ImplementationTask, ImplementationTaskViewDTO> config)
        {
            // Ignoring these members keeps AutoMapper from filling them and from failing
            // configuration validation because they have no matching source.
            config.ForMember(x => x.ImplementationState, x =>
            {
                x.Ignore();
            });

            config.ForMember(x => x.Badges, x =>
            {
                x.Ignore();
            });
            
            config.ForMember(x => x.Controllers, x =>
            {                                                                           
                x.Ignore();
            });

            config.ForMember(x => x.CompactViewImplementorsAppointments, x =>
            {
                x.Ignore();
            });

            config.ForMember(x => x.CompactViewImplementorsOrgUnits, x =>
            {
                x.Ignore();
            });

            config.ForMember(x => x.DetailedViewImplementors, x =>
            {
                x.Ignore();
            });

            config.ForMember(x => x.EffectiveDeadline, x =>
            {
                x.Ignore();
            });
        }

        private ImplementationTask Get(Document document, Guid? id)
        {
            // SingleOrDefault returns null when no task has the id and throws when several tasks
            // share it. The Guid from the conversion arrives here as a Guid?.
            var result = document.ImplementationTasks.SingleOrDefault(x => x.Id == id);

            return result;
        }
    }
}
