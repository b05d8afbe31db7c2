/*
 * Closes the generic mark-as-ready-for-implementation handler over its base mobile DTO and the
 * Document type.
 */
using Demands.Core.Model.Documents;
using Demands.Mobile.DTO.Command.Document;
using Demands.Services;

namespace Demands.Application.Mobile.CommandHandlers.Documents
{
    public class MarkAsReadyForImplementDocumentCommandMobileHandler : MarkAsReadyForImplementDocumentCommandMobileHandler<MarkAsReadyForImplementDocumentCommandMobileDTO, Document>
    {
        public MarkAsReadyForImplementDocumentCommandMobileHandler(IUserService userService, IDocumentService documentService)
            : base(userService, documentService) { }
    }
}
