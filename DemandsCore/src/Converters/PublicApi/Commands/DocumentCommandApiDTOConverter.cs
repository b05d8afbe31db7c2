using AutoMapper;
using Demands.Core.Model.Commands;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

/// <summary>
/// Shared mapping of document commands for the public API: the document and profile travel as
/// identifiers; coming back, the handler attaches the document and the profile.
/// </summary>
public class DocumentCommandApiDTOConverter<TCommand, TCommandApiDTO> : AutomapperApiDTOConverter<TCommand, TCommandApiDTO>
    where TCommand : DocumentCommand
    where TCommandApiDTO : DocumentCommandApiDTO
{
    protected override void ConfigureToDTO(IMappingExpression<TCommand, TCommandApiDTO> config)
    {
        base.ConfigureToDTO(config);
        config
            .ForMember(x => x.DocumentId, x => x.MapFrom((c, _) => c.Document != null ? c.Document.Id : Guid.Empty))
            .ForMember(x => x.ProfileId, x => x.MapFrom((c, _) => c.Profile != null ? c.Profile.Id : Guid.Empty));
    }

    protected override void ConfigureFromDTO(IMappingExpression<TCommandApiDTO, TCommand> config)
    {
        base.ConfigureFromDTO(config);
        config
            .ForMember(x => x.Id, x => x.Ignore())
            .ForMember(x => x.Document, x => x.Ignore())
            .ForMember(x => x.Profile, x => x.Ignore())
            .ForMember(x => x.HistoryItem, x => x.Ignore())
            .ForMember(x => x.CommandDelegation, x => x.Ignore());
    }
}
