/*
 * Maps document diff snapshot records to and from DTOs by storing the entire DTO as a single JSON
 * string. Writing serializes the whole DTO into ValueJson. Reading builds the DTO only by
 * deserializing that string, so the record's other columns do not reach the DTO.
 */
using AutoMapper;

using Demands.Common;
using Demands.Core.Data.DTO;
using Demands.Storage.Model;

namespace Demands.Core.Converters.Records;

internal class DocumentDiffSnapshotRecordConfiguration : AutomapperRecordConfiguration<DocumentDiffSnapshotRecord, DocumentDiffSnapshotDataDTO>
{
    private readonly IJsonSerializer _jsonSerializer;

    protected override void ConfigureToDTO(IMappingExpression<DocumentDiffSnapshotRecord, DocumentDiffSnapshotDataDTO> config)
    {
        base.ConfigureToDTO(config);

        // ConvertUsing replaces member-by-member mapping, so the DTO comes only from Convert.
        config.ConvertUsing(Convert);
    }

    protected override void ConfigureFromDTO(IMappingExpression<DocumentDiffSnapshotDataDTO, DocumentDiffSnapshotRecord> config)
    {
        base.ConfigureFromDTO(config);

        config.ForMember(x => x.ValueJson, x => x.MapFrom((d, _) =>
        {
            // The DTO itself is serialized, not one of its members, which is why Convert can
            // rebuild it with a single Deserialize call.
            return _jsonSerializer.Serialize(d);
        }))
            .ForMember(x => x.Document, x => x.Ignore())
            .ForMember(x => x.DocumentId, x => x.Ignore());
    }

    private DocumentDiffSnapshotDataDTO Convert(DocumentDiffSnapshotRecord dto, DocumentDiffSnapshotDataDTO destination)
    {
        return _jsonSerializer.Deserialize<DocumentDiffSnapshotDataDTO>(dto.ValueJson);
    }

    public DocumentDiffSnapshotRecordConfiguration(IJsonSerializer jsonSerializer)
    {
        _jsonSerializer = jsonSerializer;
    }
}
