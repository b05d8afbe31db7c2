/*
 * Provides the shared mobile logic for listing, saving and executing one document command type.
 * GetDrafts returns blank commands only if the document maps TDocumentCommand to an action that is
 * available to the current profile in the client application. Each blank is converted to a DTO and
 * passed through FillDraft, where subclasses add nested commands or titles. SaveDraftAsync
 * persists the draft and returns a freshly filled DTO. The default ExecuteAsync runs the single
 * converted command.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Mobile.DTO.Command;
using Demands.Services;
using Demands.Services.Profiles;
using Demands.Application.Requests;
namespace Demands.Application.Mobile.CommandHandlers.Documents
{
	public abstract class DocumentCommandMobileHandler<TDocumentCommand, TDocumentCommandMobileDTO, TDocument>
		: DocumentCommandHandler<TDocumentCommandMobileDTO, TDocument>, IDocumentCommandMobileHandler, IDocumentRequestMobileHandler
		where TDocumentCommand : IDocumentCommand
		where TDocumentCommandMobileDTO : DocumentCommandMobileDTO, new()
		where TDocument : Document
	{
		protected DocumentCommandMobileHandler(IUserService userService, IDocumentService documentService)
			: base(userService, documentService) { }

		protected override async Task<TDocumentCommandMobileDTO> SaveDraftAsync(TDocumentCommandMobileDTO commandDTO, TDocument document)
		{
			var command = commandDTO.FromMobileDTO(document);
			await CommandDraftService.SaveDraft(command);
			// The cast throws InvalidCastException if the command rebuilt from the DTO is not a
			// TDocumentCommand.
			var (draft, typedCommand) = ToDraftAndCommand(command);
			FillDraft(draft, typedCommand);
			return draft;
		}

		public override IReadOnlyCollection<TDocumentCommandMobileDTO> GetDrafts(TDocument document)
		{
			var action = document.Type.CommandTypeActionMap.GetValueOrDefault(typeof(TDocumentCommand));
			// The user service's client application takes priority; the business transaction
			// context is used only when that is null.
			if (!document.GetActionsFor(User.Profile, UserService.ClientApplication ?? BussinessTransactionContext.ClientApplication).Contains(action))
				return Array.Empty<TDocumentCommandMobileDTO>();
			return action.CreateBlanks(document, User.Profile, true).Cast<TDocumentCommand>().Select(command =>
			{
				var mobileDTO = command.ToMobileDTO<TDocumentCommandMobileDTO>();
				FillDraft(mobileDTO, command);
				return mobileDTO;
			}).ToList();
		}

		protected virtual void FillDraft(TDocumentCommandMobileDTO draft, TDocumentCommand command) { }
		protected override async Task ExecuteAsync(TDocumentCommandMobileDTO mobileDTO, TDocument document, CancellationToken ct)
		{
			var command = mobileDTO.FromMobileDTO(document);
			await DocumentService.ExecuteCommand(command);
		}
		private (TDocumentCommandMobileDTO draft, TDocumentCommand command) ToDraftAndCommand(IDocumentCommand command) => (command.ToMobileDTO<TDocumentCommandMobileDTO>(), (TDocumentCommand)command);
		private TDocumentCommandMobileDTO ToDraft(TDocumentCommand command)
		{
			var draft = command.ToMobileDTO<TDocumentCommandMobileDTO>();
			FillDraft(draft, command);
			return draft;
		}
	}
}
