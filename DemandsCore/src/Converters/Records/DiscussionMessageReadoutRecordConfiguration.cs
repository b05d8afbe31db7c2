/*
 * Registers both maps for discussion message readouts, and when mapping from the DTO leaves the
 * record's Message navigation out.
 */
namespace Demands.Core.Converters.Records;

internal class DiscussionMessageReadoutRecordConfiguration : AutomapperRecordConfiguration<Demands.Storage.Model.Discussion.DiscussionMessageReadoutRecord, Demands.Core.Data.DTO.Discussion.DiscussionMessageReadoutDataDTO>
{
    protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<Demands.Core.Data.DTO.Discussion.DiscussionMessageReadoutDataDTO, Demands.Storage.Model.Discussion.DiscussionMessageReadoutRecord> config)
    {
        base.ConfigureFromDTO(config);
        // Ignoring Message stops AutoMapper from writing that navigation on a record resolved from
        // the context, so a tracked record keeps its relationship and a new one leaves it unset.
        config.ForMember<Demands.Storage.Model.Discussion.DiscussionMessageRecord>((System.Linq.Expressions.Expression<System.Func<Demands.Storage.Model.Discussion.DiscussionMessageReadoutRecord, Demands.Storage.Model.Discussion.DiscussionMessageRecord>>) (x => x.Message), (System.Action<AutoMapper.IMemberConfigurationExpression<Demands.Core.Data.DTO.Discussion.DiscussionMessageReadoutDataDTO, Demands.Storage.Model.Discussion.DiscussionMessageReadoutRecord, Demands.Storage.Model.Discussion.DiscussionMessageRecord>>) (x => x.Ignore()));
    }
}
