/*
 * Maps implement document commands to and from their mobile DTOs on top of the shared rules.
 * Incoming mapping skips both started-slot collections and copies Slot only when the DTO has one.
 * Outgoing mapping skips the attach-scanned-document command.
 */
using AutoMapper;
using Demands.Core.Converters.Mobile;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;
using Demands.Mobile;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command
{
    public class
        ImplementDocumentCommandMobileDTOConverter : DocumentCommandMobileDTOConverter<ImplementDocumentCommand, ImplementDocumentCommandMobileDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<ImplementDocumentCommandMobileDTO, ImplementDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            config.ForMember(x => x.StartedImplementationSlots, x => x.Ignore());
            config.ForMember(x => x.StartedVerificationSlots, x => x.Ignore());

            // The precondition tests the source DTO, so a null Slot is skipped and the destination
            // keeps whatever Slot it already had instead of being set to null.
            config.ForMember(x => x.Slot, x => x.PreCondition(x => x.Slot != null));
        }

        protected override void ConfigureToDTO(IMappingExpression<ImplementDocumentCommand, ImplementDocumentCommandMobileDTO> config)
        {
            base.ConfigureToDTO(config);
            config.ForMember(x => x.AttachScannedDocumentCommand, x => x.Ignore());
        }
    }
}
