/*
 * Maps a document relation to its transfer model, replacing the linked source and target documents
 * with their ids; this override creates no map back from the DTO.
 */
using AutoMapper;
using Demands.Core.Converters.Data;
using Demands.Core.Data.DTO;
using Demands.Core.Model;

namespace Demands.Core.Converters.Data;

public class DocumentRelationDataDTOConverter : AutomapperDataDTOConverter<DocumentRelation, DocumentRelationDataDTO>
{
	public override void Configure(MapperConfigurationExpression config)
	{
		config
			.CreateMap<DocumentRelation, DocumentRelationDataDTO>()
			.ForMember(x => x.SourceId, x => x.MapFrom((r, _) => r.Source.Id))
			.ForMember(x => x.TargetId, x => x.MapFrom((r, _) => r.Target.Id));
	}
}
