/*
 * Binds the take-in-work mobile handler to the base Document type without adding any behaviour.
 */
using Demands.Core.Model.Documents;
using Demands.Services;

namespace Demands.Application.Mobile.CommandHandlers.Documents;

public class TakeInWorkDocumentCommandMobileHandler(
    IUserService userService,
    IDocumentService documentService
) : TakeInWorkDocumentCommandMobileHandler<Document>(
    userService,
    documentService
);
