/*
 * Maps document history item records to and from DTOs on top of the base setup, and only excludes
 * members in each direction.
 */
using AutoMapper;

using Demands.Core.Data.DTO;
using Demands.Storage.Model;

namespace Demands.Core.Converters.Records;

internal class DocumentHistoryItemRecordConfiguration : AutomapperRecordConfiguration<DocumentHistoryItemRecord, DocumentHistoryItemDataDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<DocumentHistoryItemRecord, DocumentHistoryItemDataDTO> config)
    {
        base.ConfigureToDTO(config);

        // DocumentSnapshot is not filled when a history item is read.
        config.ForMember(x => x.DocumentSnapshot, x => x.Ignore());
    }

    protected override void ConfigureFromDTO(IMappingExpression<DocumentHistoryItemDataDTO, DocumentHistoryItemRecord> config)
    {
        base.ConfigureFromDTO(config);

        // The Document link, VersionId and ProfileHistoryItems are never set from the DTO.
        config.ForMember(x => x.Document, x => x.Ignore())
            .ForMember(x => x.VersionId, x => x.Ignore())
            .ForMember(x => x.ProfileHistoryItems, x => x.Ignore());
    }
}
