/*
 * Maps document correction records to and from their DTOs, with the correction value stored in the
 * record as JSON text. The injected serializer turns ValueJson into the DTO's Value when reading
 * and turns Value back into ValueJson when writing, so both directions rely on the same serializer
 * format.
 */
using AutoMapper;

using Demands.Common;
using Demands.Core.Data.DTO;
using Demands.Storage.Model;

namespace Demands.Core.Converters.Records;

internal class DocumentCorrectionRecordConfiguration : AutomapperRecordConfiguration<DocumentCorrectionRecord, DocumentCorrectionDataDTO>
{
    private readonly IJsonSerializer _jsonSerializer;

    protected override void ConfigureToDTO(IMappingExpression<DocumentCorrectionRecord, DocumentCorrectionDataDTO> config)
    {
        base.ConfigureToDTO(config);

        config.ForMember(x => x.Value, x => x.MapFrom((c, _) =>
        {
            return _jsonSerializer.Deserialize<DocumentDataDTO>(c.ValueJson);
        }));
    }

    protected override void ConfigureFromDTO(IMappingExpression<DocumentCorrectionDataDTO, DocumentCorrectionRecord> config)
    {
        base.ConfigureFromDTO(config);

        config.ForMember(x => x.ValueJson, x => x.MapFrom((c, _) =>
        {
            return _jsonSerializer.Serialize(c.Value);
        }))
            .ForMember(x => x.Document, x => x.Ignore())
            .ForMember(x => x.DocumentId, x => x.Ignore());
    }

    public DocumentCorrectionRecordConfiguration(IJsonSerializer jsonSerializer)
    {
        _jsonSerializer = jsonSerializer;
    }
}
