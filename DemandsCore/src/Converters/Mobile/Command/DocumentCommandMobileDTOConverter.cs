/*
 * Sets up the AutoMapper rules shared by every document command and its mobile DTO, on top of the
 * base converter's own setup. Toward the DTO, the linked document and profile shrink to their ids,
 * and the title comes from an overridable hook. Back from the DTO, the id, the linked entities,
 * the history item and the delegation are ignored, so this mapping never sets them.
 */
using AutoMapper;
using Demands.Mobile;
using Demands.Core.Converters.Mobile;
using Demands.Core.Model.Commands;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Command;

namespace Demands.Core.Converters.Mobile.Command
{
    public class DocumentCommandMobileDTOConverter<TCommand, TCommandMobileDto> : AutomapperMobileDTOConverter<TCommand, TCommandMobileDto> where TCommand : DocumentCommand where TCommandMobileDto : DocumentCommandMobileDTO
    {
        protected override void ConfigureToDTO(IMappingExpression<TCommand, TCommandMobileDto> config)
        {
            base.ConfigureToDTO(config);
            // Null-conditional access means a command with no document or profile yields a null id
            // rather than throwing.
            config.ForMember(x => x.DocumentId, x => x.MapFrom((c, d) => c.Document?.Id));
            config.ForMember(x => x.ProfileId, x => x.MapFrom((c, d) => c.Profile?.Id));
            config.ForMember(x => x.ValidationResult, x => x.Ignore());
            config.ForMember(x => x.CommandTitle, x => x.MapFrom(GetTitle));
        }

        protected override void ConfigureFromDTO(IMappingExpression<TCommandMobileDto, TCommand> config)
        {
            base.ConfigureFromDTO(config);
            config.ForMember(x => x.Document, x => x.Ignore());
            config.ForMember(x => x.Profile, x => x.Ignore());
            config.ForMember(x => x.Id, x => x.Ignore());
            config.ForMember(x => x.HistoryItem, x => x.Ignore());
            config.ForMember(x => x.CommandDelegation, x => x.Ignore());
        }

        /// <summary>
        /// The default returns null, so CommandTitle stays null unless a subclass overrides this
        /// method.
        /// </summary>
        protected virtual string GetTitle(TCommand command, TCommandMobileDto dto)
        {
            return null;
        }
    }
}
