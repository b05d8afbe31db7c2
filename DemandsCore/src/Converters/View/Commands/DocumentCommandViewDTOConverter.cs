using AutoMapper;
using Demands.Application.View.DTO.Command;
using Demands.Core.Model.Commands;

namespace Demands.Core.Converters.View.Commands
{
    /// <summary>
    /// Shared mapping of document commands for the web client: the document, its type and the
    /// profile travel as identifiers; coming back, the handler attaches the document and profile.
    /// </summary>
    public class DocumentCommandViewDTOConverter<TCommand, TCommandViewDTO> : AutomapperViewDTOConverter<TCommand, TCommandViewDTO>
        where TCommand : DocumentCommand
        where TCommandViewDTO : DocumentCommandViewDTO
    {
        protected override void ConfigureToDTO(IMappingExpression<TCommand, TCommandViewDTO> config)
        {
            base.ConfigureToDTO(config);
            config
                .ForMember(x => x.DocumentId, x => x.MapFrom((c, _) => c.Document != null ? c.Document.Id : Guid.Empty))
                .ForMember(x => x.DocumentTypeId, x => x.MapFrom((c, _) => c.Document != null && c.Document.Type != null ? c.Document.Type.Id : Guid.Empty))
                .ForMember(x => x.ProfileId, x => x.MapFrom((c, _) => c.Profile != null ? c.Profile.Id : Guid.Empty));
        }

        protected override void ConfigureFromDTO(IMappingExpression<TCommandViewDTO, TCommand> config)
        {
            base.ConfigureFromDTO(config);
            config
                .ForMember(x => x.Document, x => x.Ignore())
                .ForMember(x => x.Profile, x => x.Ignore())
                .ForMember(x => x.HistoryItem, x => x.Ignore())
                .ForMember(x => x.CommandDelegation, x => x.Ignore());
        }
    }
}
