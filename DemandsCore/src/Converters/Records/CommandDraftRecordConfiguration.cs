/*
 * Maps command draft records one way to their DTO, building the nested author profile from the
 * flat author columns on the record.
 */
namespace Demands.Core.Converters.Records;

internal class CommandDraftRecordConfiguration : AutomapperRecordConfiguration<Demands.Storage.Model.CommandDraftRecord, Demands.Core.Data.DTO.Commands.CommandDraftDataDTO>
{
    /// <summary>
    /// Returning true makes the base Configure return before the DTO-to-record map is created, so
    /// drafts cannot be mapped back to records through this configuration.
    /// </summary>
    protected override bool OnlyConvertToDTO => true;

    protected override void ConfigureToDTO(AutoMapper.IMappingExpression<Demands.Storage.Model.CommandDraftRecord, Demands.Core.Data.DTO.Commands.CommandDraftDataDTO> config)
    {
        base.ConfigureToDTO(config);
        // Author is assembled from the record's three AuthorProfile fields, and its Id comes from
        // Profile.GenerateId over type, real employee id and appointment id, in that argument
        // order.
        config.ForMember<Demands.Core.Data.DTO.ProfileDataDTO>((System.Linq.Expressions.Expression<System.Func<Demands.Core.Data.DTO.Commands.CommandDraftDataDTO, Demands.Core.Data.DTO.ProfileDataDTO>>) (x => x.Author), (System.Action<AutoMapper.IMemberConfigurationExpression<Demands.Storage.Model.CommandDraftRecord, Demands.Core.Data.DTO.Commands.CommandDraftDataDTO, Demands.Core.Data.DTO.ProfileDataDTO>>) (x => x.MapFrom<Demands.Core.Data.DTO.ProfileDataDTO>((System.Func<Demands.Storage.Model.CommandDraftRecord, Demands.Core.Data.DTO.Commands.CommandDraftDataDTO, Demands.Core.Data.DTO.ProfileDataDTO>) ((d, _) => new Demands.Core.Data.DTO.ProfileDataDTO()
        {
            Id = Demands.Core.Model.Profiles.Profile.GenerateId(d.AuthorProfileType, d.AuthorProfileRealEmployeeId, d.AuthorProfileAppointmentId),
            Type = d.AuthorProfileType,
            AppointmentId = d.AuthorProfileAppointmentId,
            RealEmployeeId = d.AuthorProfileRealEmployeeId
        }))));
    }
}
