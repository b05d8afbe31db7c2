/*
 * Converts document blueprints to and from their data DTOs with AutoMapper, building on the base
 * converter's mapping setup and adding rules for custom fields and implementation tasks. Custom
 * fields in both directions go through the document field service, keyed by the blueprint's
 * document type id. Going to the DTO, the tasks held by implementors are gathered into one list.
 * Coming back, an after-map step reattaches those tasks to the rebuilt implementors by matching
 * ids.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Demands.Core.Converters;
using Demands.Core.Data.DTO;
using Demands.Core.Data.Extensions;
using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Core.Converters.Data
{
    public class DocumentBlueprintDataDTOConverter : AutomapperDataDTOConverter<DocumentBlueprint, DocumentBlueprintDataDTO>
    {
        private static IDocumentFieldService DocumentFieldService => Service<IDocumentFieldService>.GetInstance();

        protected override void ConfigureToDTO(IMappingExpression<DocumentBlueprint, DocumentBlueprintDataDTO> config)
        {
            base.ConfigureToDTO(config);

            // The base setup runs first, so these member rules are added on top of whatever it
            // configures.
            config
                .ForMember(x => x.CustomFields, x => x.MapFrom((c, _) => DocumentFieldService.ConvertToDataDTO(c.DocumentTypeId, c.CustomFields)))
                .ForMember(x => x.ImplementationTasks, x => x.MapFrom(GetImplementationTasks));
        }

        protected override void ConfigureFromDTO(IMappingExpression<DocumentBlueprintDataDTO, DocumentBlueprint> config)
        {
            base.ConfigureFromDTO(config);
            config
                .ForMember(x => x.CustomFields, x => x.MapFrom((c, _) => DocumentFieldService.ConvertFromDataDTO(c.DocumentTypeId, c.CustomFields)))
                .AfterMap(SetDocumentImplementorsTasks);
        }

        /// <summary>
        /// Takes each implementor's task, drops implementors with none, and keeps the first task
        /// per Id, so implementors sharing task 5 yield a single entry.
        /// </summary>
        private static IEnumerable<ImplementationTask> GetImplementationTasks(DocumentBlueprint blueprint, DocumentBlueprintDataDTO a) =>
            blueprint.Implementors.Select(x => x.Task)
                .Where(x => x != null)
                .DistinctBy(x => x.Id);

        /// <summary>
        /// Runs after member mapping, so blueprint.Implementors is already filled from the DTO and
        /// can be joined against.
        /// </summary>
        private static void SetDocumentImplementorsTasks(DocumentBlueprintDataDTO dto, DocumentBlueprint blueprint)
        {
            // ToDictionary throws if two DTO tasks share an Id.
            var taskById = dto.ImplementationTasks.Select(x => x.FromDataDTO()).ToDictionary(x=>x.Id);
            if (taskById.IsEmpty())
                return;

            // Implementors are paired by Id and given the task instance for their TaskId, so
            // implementors sharing a TaskId get the same object; a TaskId missing from the task
            // list throws KeyNotFoundException.
            dto.Implementors.Where(x => x.TaskId != null)
                .Join(blueprint.Implementors, x => x.Id, y => y.Id, (implementorDto, implementor) => (implementorDto, implementor))
                .ForEach(x => x.implementor.Task = taskById[x.implementorDto.TaskId.Value]);
        }
    }
}
