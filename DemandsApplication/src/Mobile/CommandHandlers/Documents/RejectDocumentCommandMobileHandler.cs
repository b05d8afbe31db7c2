/*
 * Declares the reject-command mobile handler with no logic of its own. All behaviour comes from
 * the shared document command handler base, bound here to RejectDocumentCommand.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Mobile.DTO.Command.Document;
using Demands.Services;

namespace Demands.Application.Mobile.CommandHandlers.Documents;

/// <summary>
/// Concrete handler fixing the DTO to RejectDocumentCommandMobileDTO and the document to Document.
/// </summary>
public class RejectDocumentCommandMobileHandler(
    IUserService userService,
    IDocumentService documentService
) : RejectDocumentCommandMobileHandler<RejectDocumentCommandMobileDTO, Document>(
    userService,
    documentService
);

/// <summary>
/// The constraints limit subclasses to DTOs derived from RejectDocumentCommandMobileDTO that have a
/// parameterless constructor.
/// </summary>
public abstract class RejectDocumentCommandMobileHandler<TRejectCommandMobileDTO, TDocument>(
    IUserService userService, 
    IDocumentService documentService
) 
    : DocumentCommandMobileHandler<RejectDocumentCommand, TRejectCommandMobileDTO, TDocument>(
        userService, 
        documentService
    )
        where TRejectCommandMobileDTO : RejectDocumentCommandMobileDTO, new()
        where TDocument : Document;
