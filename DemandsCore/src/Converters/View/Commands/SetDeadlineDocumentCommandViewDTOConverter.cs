/*
 * Registers the set-deadline command's view mapping in both directions on top of the shared
 * document command converter base. It then sets ImplementationSlot explicitly each way, and the
 * outgoing side names ImplementationSlot as the source type. Every other member follows the base
 * configuration, which runs first.
 */
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.View.Commands
{
    public class SetDeadlineDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<SetDeadlineDocumentCommand, SetDeadlineDocumentCommandViewDTO>
    {
        protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<SetDeadlineDocumentCommandViewDTO, SetDeadlineDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            config.ForMember(x => x.ImplementationSlot, opts => opts.MapFrom(x => x.ImplementationSlot ?? null));
        }

        protected override void ConfigureToDTO(AutoMapper.IMappingExpression<SetDeadlineDocumentCommand, SetDeadlineDocumentCommandViewDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.ImplementationSlot, opts => opts.MapFrom<ImplementationSlot>(x => x.ImplementationSlot ?? null));
        }
    }
}
