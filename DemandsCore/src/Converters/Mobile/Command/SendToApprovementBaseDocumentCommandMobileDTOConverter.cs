using AutoMapper;

using Demands.Core.Model.Commands.Documents;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command
{
    /// <summary>
    /// Представляет класс конвертера с типом получателя -
    /// <see cref="SendToApprovementBaseDocumentCommand"/> и источником -
    /// <see cref="SendToApprovementBaseDocumentCommandMobileDTO"/>.
    /// </summary>
    /// <typeparam name="TCommand">Тип команды отправки
    /// документа на согласование.</typeparam>
    /// <typeparam name="TMobileDTO">Тип мобильного DTO команды отправки
    /// документа на согласование.</typeparam>
    public class SendToApprovementBaseDocumentCommandMobileDTOConverter
        <TCommand, TMobileDTO> : DocumentCommandMobileDTOConverter<TCommand, TMobileDTO>
        where TCommand : SendToApprovementBaseDocumentCommand
        where TMobileDTO :
            SendToApprovementBaseDocumentCommandMobileDTO
    {
        /// <summary>
        /// The mobile DTO carries no started slots, so both collections are ignored here and left
        /// to the server; without the ignores, AutoMapper configuration validation would report
        /// them as unmapped.
        /// </summary>
        protected override void ConfigureFromDTO
            (IMappingExpression<TMobileDTO, TCommand> config)
        {
            // The base mapping runs first so that the ignores below add to it rather than being
            // replaced by it.
            base.ConfigureFromDTO(config);
            config.ForMember
                (x => x.StartedImplementationSlots,
                 x => x.Ignore());
            config.ForMember
                (x => x.StartedApprovementSlots,
                 x => x.Ignore());
        }
    }
}
