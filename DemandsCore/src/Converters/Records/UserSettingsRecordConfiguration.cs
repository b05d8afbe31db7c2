/*
 * Builds user settings DTOs by deserializing the entire DTO from the record's ValueJson.
 */
using AutoMapper;
using Demands.Common;
using Demands.Core.Data.DTO;
using Demands.Storage.Model;

namespace Demands.Core.Converters.Records;

internal class UserSettingsRecordConfiguration : AutomapperRecordConfiguration<UserSettingsRecord, UserSettingsDataDTO>
{
    private readonly IJsonSerializer _jsonSerializer;

    public UserSettingsRecordConfiguration(IJsonSerializer jsonSerializer)
    {
        _jsonSerializer = jsonSerializer;
    }

    /// <summary>
    /// The flag is turned on and no DTO-to-record rules are given.
    /// </summary>
    protected override bool OnlyConvertToDTO => true;

    protected override void ConfigureToDTO(IMappingExpression<UserSettingsRecord, UserSettingsDataDTO> config)
    {
        base.ConfigureToDTO(config);
        config.ConvertUsing(Convert);
    }

    /// <summary>
    /// Only ValueJson reaches the DTO, and the DTO argument is unused.
    /// </summary>
    private UserSettingsDataDTO Convert(UserSettingsRecord record, UserSettingsDataDTO a) =>
        _jsonSerializer.Deserialize<UserSettingsDataDTO>(record.ValueJson);
}
