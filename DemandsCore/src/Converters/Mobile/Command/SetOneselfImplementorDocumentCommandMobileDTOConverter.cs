/*
 * Configures AutoMapper for the set-oneself-implementor command and its mobile DTO on top of the
 * inherited rules. Going from the DTO, the NewImplementationSlot and StartedImplementationSlots
 * members are skipped. Going to the DTO, the nested SetResponsiblesCommand and
 * AcquaintanceWithCommand are skipped.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command
{
    /// <summary>
    /// Представляет класс конвертера с типом получателя -
    /// <see cref="SetOneselfImplementorDocumentCommand"/> и источником -
    /// <see cref="SetOneselfImplementorDocumentCommandMobileDTO"/>.
    /// </summary>
    public class SetOneselfImplementorDocumentCommandMobileDTOConverter :
        DocumentCommandMobileDTOConverter<SetOneselfImplementorDocumentCommand, SetOneselfImplementorDocumentCommandMobileDTO>
    {
        protected override void ConfigureFromDTO
            (IMappingExpression<SetOneselfImplementorDocumentCommandMobileDTO, SetOneselfImplementorDocumentCommand>
                config)
        {
            base.ConfigureFromDTO(config);
            // Neither slot member is read from the DTO, so AutoMapper leaves both untouched on the
            // new command.
            config.ForMember
                (x => x.NewImplementationSlot,
                 x => x.Ignore());
            config.ForMember
                (x => x.StartedImplementationSlots,
                 x => x.Ignore());
        }

        protected override void ConfigureToDTO
            (IMappingExpression<SetOneselfImplementorDocumentCommand, SetOneselfImplementorDocumentCommandMobileDTO>
                config)
        {
            base.ConfigureToDTO(config);
            // The two nested command members on the DTO are left unmapped, so a DTO produced from
            // a command does not carry them.
            config.ForMember
                (x => x.SetResponsiblesCommand,
                 x => x.Ignore());
            config.ForMember
                (x => x.AcquaintanceWithCommand,
                 x => x.Ignore());
        }
    }
}
