/*
 * Maps profile history records to and from DTOs with AutoMapper. Configure is overridden so that
 * it creates both maps itself and hands each one to its direction's member rules. Record-to-DTO
 * renames the employee id columns and deserializes the org unit id list from JSON. It takes the
 * document history item from the loaded related object when one is present, and otherwise from its
 * stored JSON. DTO-to-record serializes the org unit ids and copies only the history item id,
 * leaving the related object and its JSON unmapped.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using Demands.Common;
using Demands.Core.Data.DTO;
using Demands.Storage;
using Demands.Storage.Model;

namespace Demands.Core.Converters.Records;

class ProfileHistoryItemRecordConfiguration : AutomapperRecordConfiguration<ProfileHistoryItemRecord, ProfileHistoryItemDataDTO>
{
    /// <summary>
    /// Shared by both directions and called at mapping time by the resolvers: it serializes on
    /// write and deserializes on read.
    /// </summary>
    private readonly IJsonSerializer _jsonSerializer;

    /// <summary>
    /// The base Configure is not called here. The two CreateMap calls below are what register the
    /// maps and route them through ConfigureToDTO and ConfigureFromDTO.
    /// </summary>
    public override void Configure(MapperConfigurationExpression config)
    {
        var exp = config.CreateMap<ProfileHistoryItemRecord, ProfileHistoryItemDataDTO>();
        ConfigureToDTO(exp);

        var exp2 =  config.CreateMap<ProfileHistoryItemDataDTO, ProfileHistoryItemRecord>();
        ConfigureFromDTO(exp2);
    }

    protected override void ConfigureToDTO(AutoMapper.IMappingExpression<ProfileHistoryItemRecord, ProfileHistoryItemDataDTO> config)
    {
        base.ConfigureToDTO(config);

        config
            .ForMember(x => x.DocumentHistoryItem,
                x => x.MapFrom((i, _) => GetDocumentHistoryItem(i))
            )
            .ForMember(x => x.InitiatorRealEmployeeId,
                x => x.MapFrom((i, _) => i.InitiatorEmployeeId)
            )
            .ForMember(x => x.ReceiverRealEmployeeId,
                x => x.MapFrom((i, _) => i.ReceiverEmployeeId)
            )
            .ForMember(x => x.ToOrgUnitIds,
                x => x.MapFrom((i, _) => GetToOrgUnitIds(i))
            );
    }

    protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<ProfileHistoryItemDataDTO, ProfileHistoryItemRecord> config)
    {
        base.ConfigureFromDTO(config);

        // On write, the record links to the document history item only through
        // DocumentHistoryItemId. Both the navigation object and DocumentHistoryItemJson are
        // ignored, so mapping never fills them.
        config
            .ForMember(x => x.DocumentHistoryItemId,
                x => x.MapFrom((i, _) => i.DocumentHistoryItemId)
            )
            .ForMember(x => x.DocumentHistoryItem,
                x => x.Ignore()
            )
            .ForMember(x => x.InitiatorEmployeeId,
                x => x.MapFrom((i, _) => i.InitiatorRealEmployeeId)
            )
            .ForMember(x => x.ReceiverEmployeeId,
                x => x.MapFrom((i, _) => i.ReceiverRealEmployeeId)
            )
            .ForMember(x => x.ToOrgUnitIdsListJson,
                x => x.MapFrom((i, _) => GetToOrgUnitIdsJson(i))
            )
            .ForMember(x => x.DocumentHistoryItemJson,
                x => x.Ignore()
            );
    }

    private string GetToOrgUnitIdsJson(ProfileHistoryItemDataDTO dataDto)
    {
        return _jsonSerializer.Serialize(dataDto.ToOrgUnitIds);
    }

    /// <summary>
    /// This reverses GetToOrgUnitIdsJson, so a list of Guids written through that method reads back
    /// as the same Guids.
    /// </summary>
    private List<Guid> GetToOrgUnitIds(ProfileHistoryItemRecord record)
    {
        return _jsonSerializer.Deserialize<List<Guid>>(record.ToOrgUnitIdsListJson);
    }

    private DocumentHistoryItemDataDTO GetDocumentHistoryItem(ProfileHistoryItemRecord record)
    {
        // The loaded related item wins and is converted with ToDataDTO. Without it, the stored
        // JSON is deserialized instead, and a null or empty JSON string gives a null DTO item.
        if (record.DocumentHistoryItem == null)
        {
            return !record.DocumentHistoryItemJson.IsNullOrEmpty()
                ? _jsonSerializer.Deserialize<DocumentHistoryItemDataDTO>(record.DocumentHistoryItemJson)
                : null;
        }

        return record.DocumentHistoryItem.ToDataDTO();
    }

    public ProfileHistoryItemRecordConfiguration(IJsonSerializer jsonSerializer)
    {
        _jsonSerializer = jsonSerializer;
    }
}
