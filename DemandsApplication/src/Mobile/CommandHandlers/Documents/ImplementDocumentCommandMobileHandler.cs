/*
 * Handles the mobile implement command. The draft carries an optional nested
 * attach-scanned-document command and a title. On execution the scan is attached before the
 * document is implemented. The non-generic class closes the handler over the base DTO and
 * Document.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO.Command.Document;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.Mobile.CommandHandlers.Documents
{
	public class ImplementDocumentCommandMobileHandler : ImplementDocumentCommandMobileHandler<ImplementDocumentCommandMobileDTO, Document>
	{
		public ImplementDocumentCommandMobileHandler(IUserService userService, IDocumentService documentService)
			: base(userService, documentService) { }
	}

	public class ImplementDocumentCommandMobileHandler<TImplementCommandMobileDTO, TDocument>
		: DocumentCommandMobileHandler<ImplementDocumentCommand, TImplementCommandMobileDTO, TDocument>
		where TImplementCommandMobileDTO : ImplementDocumentCommandMobileDTO, new()
		where TDocument : Document
	{
		public ImplementDocumentCommandMobileHandler(IUserService userService, IDocumentService documentService)
			: base(userService, documentService) { }

		protected override void FillDraft(TImplementCommandMobileDTO draft, ImplementDocumentCommand command)
		{
			draft.AttachScannedDocumentCommand = command.CreateNestedCommand2<AttachScannedDocumentCommand>()?.ToMobileDTO<AttachScannedDocumentCommandMobileDTO>();
			draft.CommandTitle = GetTitle(command);
		}

		/// <summary>
		/// Sealed so that subclasses customise the typed overload below, which receives the already
		/// converted command.
		/// </summary>
		protected sealed override async Task ExecuteAsync(TImplementCommandMobileDTO mobileDTO, TDocument document, CancellationToken ct)
		{
			var command = mobileDTO.FromMobileDTO<ImplementDocumentCommand>(document);
			await ExecuteAsync(mobileDTO, command,document);
        }
		protected virtual async Task ExecuteAsync(TImplementCommandMobileDTO mobileDTO, ImplementDocumentCommand command, TDocument document)
		{
			// The scan is attached first, so it is on the document when the implement command
			// runs.
			if (mobileDTO.AttachScannedDocumentCommand != null)
			{
				var attachScannedDocumentCommand = mobileDTO.AttachScannedDocumentCommand.FromMobileDTO(document);
				await DocumentService.ExecuteCommand(attachScannedDocumentCommand);
			}
			await DocumentService.ExecuteCommand(command);
		}

		/// <summary>
		/// A slot with a task, or any non-Errand document, gets the first title. Only an Errand
		/// without a task slot gets the second, which differs only in its grammatical ending.
		/// </summary>
		private string GetTitle(ImplementDocumentCommand command)
		{
			var slot = command.Slot;
			if (slot != null && slot.Task != null)
				return "Отметить как выполненную";
			if (command.Document is Errand)
				return "Отметить как выполненное";
			else
				return "Отметить как выполненную";
		}
	}
}
