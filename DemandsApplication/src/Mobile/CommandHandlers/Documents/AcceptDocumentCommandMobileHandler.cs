/*
 * Binds the generic accept-document command handler to AcceptDocumentCommandMobileDTO and
 * Document, and passes the user and document services straight to its base constructor.
 */
using Demands.Core.Model.Documents;
using Demands.Mobile.DTO.Command.Document;
using Demands.Services;

namespace Demands.Application.Mobile.CommandHandlers.Documents
{
    public class AcceptDocumentCommandMobileHandler : AcceptDocumentCommandMobileHandler<AcceptDocumentCommandMobileDTO, Document>
    {
        public AcceptDocumentCommandMobileHandler(IUserService userService, IDocumentService documentService) : base(userService, documentService)
        {
        }
    }
}
