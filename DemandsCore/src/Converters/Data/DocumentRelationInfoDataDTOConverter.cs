using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model.Documents;

namespace Demands.Core.Converters.Data;

/// <summary>
/// A relation as the document holds it: its source document and type. The target and the chain
/// are the document itself, which the storage fills in when it saves the relation.
/// </summary>
public class DocumentRelationInfoDataDTOConverter : AutomapperDataDTOConverter<DocumentRelationInfo, DocumentRelationDataDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<DocumentRelationInfo, DocumentRelationDataDTO> config)
    {
        base.ConfigureToDTO(config);
        config.ForMember(x => x.Target, x => x.Ignore())
            .ForMember(x => x.TargetId, x => x.Ignore())
            .ForMember(x => x.ChainId, x => x.Ignore());
    }
}
