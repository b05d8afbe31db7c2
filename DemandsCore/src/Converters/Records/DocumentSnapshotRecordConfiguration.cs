/*
 * Maps a document snapshot record straight to a full DocumentDataDTO by deserializing its
 * DocumentSnapshotJson. Configure is overridden without calling the base, so the only map
 * registered here is this one from record to DocumentDataDTO, not one for DocumentSnapshotDataDTO.
 */
using AutoMapper;

using Demands.Common;
using Demands.Core.Data.DTO;
using Demands.Storage.Model;

namespace Demands.Core.Converters.Records;

internal class DocumentSnapshotRecordConfiguration : AutomapperRecordConfiguration<DocumentSnapshotRecord, DocumentSnapshotDataDTO>
{
    private readonly IJsonSerializer _jsonSerializer;

    public override void Configure(MapperConfigurationExpression config)
    {
        config.CreateMap<DocumentSnapshotRecord, DocumentDataDTO>()
            .ConvertUsing(Convert);
    }
    private DocumentDataDTO Convert(DocumentSnapshotRecord record, DocumentDataDTO destination)
    {
        return _jsonSerializer.Deserialize<DocumentDataDTO>(record.DocumentSnapshotJson);
    }

    public DocumentSnapshotRecordConfiguration(IJsonSerializer jsonSerializer)
    {
        _jsonSerializer = jsonSerializer;
    }
}
