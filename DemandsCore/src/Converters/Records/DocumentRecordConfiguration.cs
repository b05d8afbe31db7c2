/*
 * Maps the main document record to and from its DTO. Reading rebuilds the DTO from the
 * DocumentJson column. It then attaches History, Corrections, DiffSnapshots and CommandDrafts,
 * each converted through its own ToDataDTO, and decodes Versions from JSON. Writing ignores
 * DocumentJson, Versions, History, CommandDrafts, Tags, UpdateDate, PurchasingId and the
 * correspondence columns, so this map never sets them.
 */
using AutoMapper;

using Demands.Common;
using Demands.Core.Data.DTO;
using Demands.Storage;
using Demands.Storage.Model;

namespace Demands.Core.Converters.Records;

internal class DocumentRecordConfiguration : AutomapperRecordConfiguration<DocumentRecord, DocumentDataDTO>
{
    private IJsonSerializer _jsonSerializer;

    public DocumentRecordConfiguration(IJsonSerializer jsonSerializer)
    {
        this._jsonSerializer = jsonSerializer;
    }

    protected override void ConfigureToDTO(IMappingExpression<DocumentRecord, DocumentDataDTO> config)
    {
        base.ConfigureToDTO(config);

        config.ConvertUsing(Convert);
    }

    protected override void ConfigureFromDTO(IMappingExpression<DocumentDataDTO, DocumentRecord> config)
    {
        base.ConfigureFromDTO(config);

        config.ForMember(x => x.UpdateDate, x => x.Ignore())
            .ForMember(x => x.CorrespondenceContractorId, x => x.Ignore())
            .ForMember(x => x.CorrespondenceReferenceNumber, x => x.Ignore())
            .ForMember(x => x.CorrespondenceReferenceDate, x => x.Ignore())
            .ForMember(x => x.PurchasingId, x => x.Ignore())
            .ForMember(x => x.Tags, x => x.Ignore())
            .ForMember(x => x.DocumentJson, x => x.Ignore())
            .ForMember(x => x.History, x => x.Ignore())
            .ForMember(x => x.CommandDrafts, x => x.Ignore())
            .ForMember(x => x.Versions, x => x.Ignore());
    }

    private DocumentDataDTO Convert(DocumentRecord record, DocumentDataDTO destination)
    {
        // The four collection assignments below replace any values the JSON gave for those
        // members.
        var dto = _jsonSerializer.Deserialize<DocumentDataDTO>(record.DocumentJson)!;

        dto.History = record.History.Select(x => x.ToDataDTO()).ToList();
        dto.Corrections = record.Corrections.Select(x => x.ToDataDTO()).ToList();
        dto.DiffSnapshots = record.DiffSnapshots.Select(x => x.ToDataDTO()).ToList();
        dto.CommandDrafts = record.CommandDrafts.Select(x => x.ToDataDTO()).ToList();

        // Versions holds a JSON dictionary from Guid to string. When the column is null,
        // dto.Versions keeps whatever DocumentJson gave it. The four collections above are read
        // without a null check.
        if (record.Versions != null)
            dto.Versions = _jsonSerializer.Deserialize<Dictionary<Guid, string>>(record.Versions)!;

        return dto;
    }
}
