/*
 * Binds the generic mobile details query handler to the core Document type. Every injected service
 * passes straight to the base constructor, and all query behaviour comes from that base.
 */
using Demands.Core.Model.Documents;
using Demands.Application.Mobile.Services;
using Demands.Services;

namespace Demands.Application.Mobile.QueryHandlers
{
    public class GetDetailsDocumentQueryMobileHandler : QueryHandlers.GetDetailsDocumentQueryMobileHandler<Document>
    {
        public GetDetailsDocumentQueryMobileHandler(IDocumentService documentService, IUserService userService, ISignatureSlotListMobileService signatureSlotListService, DiscussionService discussionService, ScratchMobileService scratchService, DocumentRequestMobileService documentRequestService) : base(documentService, userService, signatureSlotListService, discussionService, scratchService, documentRequestService)
        {
        }
    }
}
