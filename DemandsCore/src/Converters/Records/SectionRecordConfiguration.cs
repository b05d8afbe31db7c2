/*
 * Converts section records to and from DTOs. The section minus its tabs is kept as JSON in
 * SectionJson, and the profile id is copied into ProfileId.
 */
using AutoMapper;
using Demands.Common;
using Demands.Core.Data.DTO.Search;
using Demands.Storage.Model;

namespace Demands.Core.Converters.Records;

internal class SectionRecordConfiguration(IJsonSerializer jsonSerializer) : AutomapperRecordConfiguration<SectionRecord, SectionDataDTO>
{
    private readonly IJsonSerializer _jsonSerializer = jsonSerializer;

    protected override void ConfigureToDTO(IMappingExpression<SectionRecord, SectionDataDTO> config)
    {
        base.ConfigureToDTO(config);
        // ConvertUsing builds the whole DTO from SectionJson alone.
        config.ConvertUsing((record, _) => _jsonSerializer.Deserialize<SectionDataDTO>(record.SectionJson));
    }

    protected override void ConfigureFromDTO(IMappingExpression<SectionDataDTO, SectionRecord> config)
    {
        base.ConfigureFromDTO(config);
        config
            .ForMember(x => x.ProfileId, x => x.MapFrom((SectionDataDTO s, SectionRecord _) => s.Profile.Id))
            .ForMember(x => x.SectionJson, x => x.MapFrom(GetSectionJson));
    }

    private string GetSectionJson(SectionDataDTO dto, SectionRecord a)
    {
        var tabs = dto.Tabs;
        dto.Tabs = [];
        var result = _jsonSerializer.Serialize(dto);
        dto.Tabs = tabs;
        return result;
    }
}
