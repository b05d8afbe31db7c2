/*
 * Registers both maps for document notification settings, keeping the record's Document navigation
 * out of the DTO-to-record mapping.
 */
namespace Demands.Core.Converters.Records;

internal class DocumentNotificationSettingsRecordConfiguration : AutomapperRecordConfiguration<Demands.Storage.Model.Discussion.DocumentNotificationSettingsRecord, Demands.Core.Data.DTO.DocumentNotificationSettingsDataDTO>
{
    protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<Demands.Core.Data.DTO.DocumentNotificationSettingsDataDTO, Demands.Storage.Model.Discussion.DocumentNotificationSettingsRecord> config)
    {
        // Unlike the other overrides this one skips base.ConfigureFromDTO; the base hook is empty,
        // but any rules later added there would not reach this map.
        config.ForMember<Demands.Storage.Model.DocumentRecord>((System.Linq.Expressions.Expression<System.Func<Demands.Storage.Model.Discussion.DocumentNotificationSettingsRecord, Demands.Storage.Model.DocumentRecord>>) (x => x.Document), (System.Action<AutoMapper.IMemberConfigurationExpression<Demands.Core.Data.DTO.DocumentNotificationSettingsDataDTO, Demands.Storage.Model.Discussion.DocumentNotificationSettingsRecord, Demands.Storage.Model.DocumentRecord>>) (x => x.Ignore()));
    }
}
