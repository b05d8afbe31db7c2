/*
 * Maps tag DTOs onto TagRecord using the base setup, and leaves the record's Document member unset
 * by the DTO.
 */
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Storage.Model;

namespace Demands.Core.Converters.Records;

internal class TagRecordConfiguration : AutomapperRecordConfiguration<TagRecord, TagDataDTO>
{
    protected override void ConfigureFromDTO(IMappingExpression<TagDataDTO, TagRecord> config)
    {
        base.ConfigureFromDTO(config);
        config.ForMember(
            x => x.Document,
            x => x.Ignore());
    }
}
