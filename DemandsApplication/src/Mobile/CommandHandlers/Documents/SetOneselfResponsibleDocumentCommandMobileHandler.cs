/*
 * Declares the mobile handler for "set oneself responsible" with no logic of its own. All
 * behaviour comes from the shared document command handler base, bound to
 * SetOneselfResponsibleDocumentCommand.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Mobile.DTO.Command.Document;
using Demands.Services;

namespace Demands.Application.Mobile.CommandHandlers.Documents;

public class SetOneselfResponsibleDocumentCommandMobileHandler(
    IUserService userService,
    IDocumentService documentService
) : SetOneselfResponsibleDocumentCommandMobileHandler<SetOneselfResponsibleDocumentCommandMobileDTO, Document>(
    userService,
    documentService
);

/// <summary>
/// Abstract generic form. Subclasses must use a DTO derived from
/// SetOneselfResponsibleDocumentCommandMobileDTO with a parameterless constructor, and a Document
/// subtype.
/// </summary>
public abstract class SetOneselfResponsibleDocumentCommandMobileHandler<TSetOneselfResponsibleCommandMobileDTO, TDocument>(
    IUserService userService,
    IDocumentService documentService
) : DocumentCommandMobileHandler<SetOneselfResponsibleDocumentCommand, TSetOneselfResponsibleCommandMobileDTO, TDocument>(
    userService,
    documentService
)
    where TSetOneselfResponsibleCommandMobileDTO : SetOneselfResponsibleDocumentCommandMobileDTO, new()
    where TDocument : Document;
