/*
 * Registers the view mapping for this deadline-postponement command in both directions on top of
 * the shared document command converter base. It then sets ImplementationSlot explicitly in each
 * direction, and the outgoing side names ImplementationSlot as the source type. Every other member
 * follows the base configuration, which runs first in both overrides.
 */
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.View.Commands
{
    public class AcceptDeadlinePostponementDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<AcceptDeadlinePostponementDocumentCommand, AcceptDeadlinePostponementDocumentCommandViewDTO>
    {
        protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<AcceptDeadlinePostponementDocumentCommandViewDTO, AcceptDeadlinePostponementDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            config.ForMember(x => x.ImplementationSlot, opts => opts.MapFrom(x => x.ImplementationSlot ?? null));
        }

        protected override void ConfigureToDTO(AutoMapper.IMappingExpression<AcceptDeadlinePostponementDocumentCommand, AcceptDeadlinePostponementDocumentCommandViewDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.ImplementationSlot, opts => opts.MapFrom<ImplementationSlot>(x => x.ImplementationSlot ?? null));
        }
    }
}
