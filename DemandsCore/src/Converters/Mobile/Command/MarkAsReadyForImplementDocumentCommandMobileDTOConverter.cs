/*
 * Maps mark-as-ready-for-implement document commands to and from their mobile DTOs on top of the
 * shared rules. Incoming mapping leaves out removed delegations, and outgoing mapping leaves out
 * the scanned-order attachment command.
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
    public class MarkAsReadyForImplementDocumentCommandMobileDTOConverter
        : DocumentCommandMobileDTOConverter<MarkAsReadyForImplementDocumentCommand, MarkAsReadyForImplementDocumentCommandMobileDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<MarkAsReadyForImplementDocumentCommandMobileDTO, MarkAsReadyForImplementDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            config.ForMember(x => x.RemovedDelegations, x => x.Ignore());
        }

        protected override void ConfigureToDTO(IMappingExpression<MarkAsReadyForImplementDocumentCommand, MarkAsReadyForImplementDocumentCommandMobileDTO> config)
        {
            base.ConfigureToDTO(config);
            // The DTO's AttachScannedDocumentOrderCommand is not filled by this mapping, so it
            // keeps whatever value the DTO already holds.
            config.ForMember(x => x.AttachScannedDocumentOrderCommand, x => x.Ignore());
        }
    }
}
