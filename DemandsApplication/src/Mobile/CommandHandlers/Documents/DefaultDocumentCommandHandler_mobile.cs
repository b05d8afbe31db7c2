/*
 * Defines a sealed handler with no overrides, for document commands that need only the base
 * behaviour on mobile. It also defines an abstract two-parameter base that fixes the document type
 * to Document and narrows the command type to DocumentCommand.
 */
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Mobile.DTO.Command;
using Demands.Services;

namespace Demands.Application.Mobile.CommandHandlers.Documents
{
	public sealed class DefaultDocumentCommandMobileHandler<TDocumentCommand, TDocumentCommandMobileDTO, TDocument> : DocumentCommandMobileHandler<TDocumentCommand, TDocumentCommandMobileDTO, TDocument>
		where TDocumentCommand : IDocumentCommand
		where TDocumentCommandMobileDTO : DocumentCommandMobileDTO, new()
		where TDocument : Document
	{
		public DefaultDocumentCommandMobileHandler(IUserService userService, IDocumentService documentService)
			: base(userService, documentService) { }
	}

	/// <summary>
	/// Subclasses such as the acquaintance handler derive from this base to avoid repeating the
	/// Document type argument.
	/// </summary>
	public abstract class DocumentCommandMobileHandler<TDocumentCommand, TDocumentCommandMobileDTO>
		: DocumentCommandMobileHandler<TDocumentCommand, TDocumentCommandMobileDTO, Document>
		where TDocumentCommand : DocumentCommand
		where TDocumentCommandMobileDTO : DocumentCommandMobileDTO, new()
	{
		protected DocumentCommandMobileHandler(IUserService userService, IDocumentService documentService)
			: base(userService, documentService) { }
	}
}
