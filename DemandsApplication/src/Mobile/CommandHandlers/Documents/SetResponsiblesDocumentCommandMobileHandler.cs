/*
 * Declares the set-responsibles mobile handler with no logic of its own. The non-generic class
 * fixes the base DTO and Document types.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Mobile.DTO.Command.Document;
using Demands.Services;

namespace Demands.Application.Mobile.CommandHandlers.Documents;

public class SetResponsiblesDocumentCommandMobileHandler(
    IUserService userService, 
    IDocumentService documentService
) : SetResponsiblesDocumentCommandMobileHandler<SetResponsiblesDocumentCommandMobileDTO, Document>(
    userService,
    documentService
);

/// <summary>
/// Unlike the reject and self-responsible handlers, this generic class is not abstract, so it can
/// be used directly with any matching DTO and document type.
/// </summary>
public class SetResponsiblesDocumentCommandMobileHandler<TSetResponsiblesCommandMobileDTO, TDocument>(
    IUserService userService, 
    IDocumentService documentService
) : DocumentCommandMobileHandler<SetResponsiblesDocumentCommand, TSetResponsiblesCommandMobileDTO, TDocument>(
    userService, 
    documentService
)
    where TSetResponsiblesCommandMobileDTO : SetResponsiblesDocumentCommandMobileDTO, new()
    where TDocument : Document;
