/*
 * Keeps the inherited map configuration for implementation tasks. It adds a map from a Guid to the
 * task with that id among the ImplementationTasks of the Document passed in the mapping context's
 * "Document" item.
 */
using System;
using System.Linq;
using AutoMapper;
using Demands.Core.Model.Documents;
using Demands.DTO.Signatures;

namespace Demands.Core.Converters.PublicApi.Signatures;

public class ImplementationTaskApiDTOConverter : AutomapperApiDTOConverter<ImplementationTask, ImplementationTaskApiDTO>
{
    public override void Configure(MapperConfigurationExpression config)
    {
        base.Configure(config);
        config.CreateMap<Guid, ImplementationTask>()
            .ConvertUsing((Guid dto, ImplementationTask x, ResolutionContext c) => Get((Document)c.Items["Document"], dto));
    }

    private ImplementationTask Get(Document document, Guid? id)
    {
        // The Guid arrives as Guid?, so the match uses lifted equality. No match gives null and
        // several matches throw.
        return document.ImplementationTasks.SingleOrDefault(x => x.Id == id);
    }
}
