/*
 * Configures AutoMapper for the set-oneself-controller command and its mobile DTO. From the DTO,
 * Task is taken from TaskId and NewSeat is skipped. Toward the DTO, the nested
 * SetControllersCommand is skipped.
 */
using AutoMapper;

using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command
{
    /// <summary>
    /// Представляет класс конвертера с типом получателя -
    /// <see cref="SetOneselfControllerDocumentCommand"/> и источником -
    /// <see cref="SetOneselfControllerDocumentCommandMobileDTO"/>.
    /// </summary>
    public class SetOneselfControllerDocumentCommandMobileDTOConverter :
        DocumentCommandMobileDTOConverter<SetOneselfControllerDocumentCommand, SetOneselfControllerDocumentCommandMobileDTO>
    {
        protected override void ConfigureFromDTO
            (IMappingExpression<SetOneselfControllerDocumentCommandMobileDTO, SetOneselfControllerDocumentCommand>
                config)
        {
            base.ConfigureFromDTO(config);
            // NewSeat is not read from the DTO and stays as the command holds it after
            // construction.
            config.ForMember
                (x => x.NewSeat,
                 x => x.Ignore());
            // Task is built from the TaskId value, so AutoMapper must be able to convert that id
            // into Task's type.
            config.ForMember
                (x => x.Task,
                 x => x.MapFrom((c, res) => c.TaskId));
        }

        protected override void ConfigureToDTO
            (IMappingExpression<SetOneselfControllerDocumentCommand, SetOneselfControllerDocumentCommandMobileDTO>
                config)
        {
            base.ConfigureToDTO(config);
            // The DTO's SetControllersCommand is not filled from the command, and the Ignore also
            // keeps configuration validation from flagging it.
            config.ForMember
                (x => x.SetControllersCommand,
                 x => x.Ignore());
        }
    }
}
