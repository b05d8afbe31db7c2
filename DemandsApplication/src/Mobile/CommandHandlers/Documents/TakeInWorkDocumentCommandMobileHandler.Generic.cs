/*
 * Handles the mobile "take in work" command for documents in two passes. FillDraft pre-builds
 * optional follow-up commands for acquaintance, setting responsibles and implementing, as mobile
 * DTOs; each one is built only when the profile's permissions, the document type's actions and the
 * delegation rules allow it, and is null otherwise. ExecuteAsync takes the returned DTO and runs
 * what is present through the document service in a fixed order: acquaintance first, then
 * take-in-work itself, then set-responsibles, then implement.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Mobile.DTO.Command.Document;
using Demands.Services;
using Demands.Services.Actions.Documents;
using Demands.Services.Extensions;
using Demands.Services.Profiles;

namespace Demands.Application.Mobile.CommandHandlers.Documents;

public abstract class TakeInWorkDocumentCommandMobileHandler<TDocument> : DocumentCommandMobileHandler<TakeInWorkDocumentCommand, TakeInWorkDocumentCommandMobileDTO, TDocument>
	where TDocument : Document
{
	protected TakeInWorkDocumentCommandMobileHandler(IUserService userService, IDocumentService documentService)
		: base(userService, documentService)
	{
	}

	protected override void FillDraft(TakeInWorkDocumentCommandMobileDTO draft, TakeInWorkDocumentCommand command)
	{
		draft.SetResponsiblesCommand = GetSetResponsibles(command);
		draft.AcquaintanceWithCommand = GetAcquaintanceWith(command);
		draft.ImplementCommand = GetImplement(command);
		// The insist flag is null when no implement step is offered, and false when one is.
		draft.InsistOnImplementing = draft.ImplementCommand is null
			? null
			: false;
	}

	protected override async Task ExecuteAsync(TakeInWorkDocumentCommandMobileDTO mobileDTO, TDocument document, CancellationToken ct)
	{
		// Acquaintance runs before take-in-work, so it is recorded first.
		if (mobileDTO.AcquaintanceWithCommand is not null)
		{
			var command = mobileDTO.AcquaintanceWithCommand.FromMobileDTO(document);
			await DocumentService.ExecuteCommand(command);
		}

		var takeIndWorkCommand = mobileDTO.FromMobileDTO<TakeInWorkDocumentCommand>(document);
		await DocumentService.ExecuteCommand(takeIndWorkCommand);

		if (mobileDTO.SetResponsiblesCommand is not null)
		{
			var setResponsiblesCommand = mobileDTO.SetResponsiblesCommand.FromMobileDTO<SetResponsiblesDocumentCommand>(document);
			// Set-responsibles must run after take-in-work. Its granter delegation is the first
			// delegation that the taken slot holds for the profile's appointment. If there is
			// none, FirstOrDefault leaves it null.
			setResponsiblesCommand.GranterDelegation = takeIndWorkCommand.Slot.GetDelegations(takeIndWorkCommand.Profile.Appointment).FirstOrDefault();
			await DocumentService.ExecuteCommand(setResponsiblesCommand);
		}

		if (mobileDTO.ImplementCommand is not null)
		{
			var command = mobileDTO.ImplementCommand.FromMobileDTO(document);
			await DocumentService.ExecuteCommand(command);
		}
	}

	/// <summary>
	/// Returns null as soon as any check fails, in this order: a missing document or profile, the
	/// SetResponsibles permission, an action that implements ISetResponsiblesDocumentAction, and
	/// whether delegation can pass to the command. Otherwise it builds a command with AutoImplement
	/// set to true, lets the action fill its blank fields for the slot, and converts it to a DTO.
	/// </summary>
	protected SetResponsiblesDocumentCommandMobileDTO? GetSetResponsibles(TakeInWorkDocumentCommand takeInWorkCommand)
	{
		var document = takeInWorkCommand.Document;
		var profile = takeInWorkCommand.Profile;

		if (document is null || profile is null)
		{
			return null;
		}

		if (!profile.For().Permissions.Contains(ProfilePermission.SetResponsibles))
		{
			return null;
		}

		if (DocumentService.GetActionFor<SetResponsiblesDocumentCommand>(document, profile) is not ISetResponsiblesDocumentAction action)
		{
			return null;
		}

		if (!takeInWorkCommand.CanPassDelegation<SetResponsiblesDocumentCommand>())
		{
			return null;
		}

		var setResponsibleCommand = new SetResponsiblesDocumentCommand
		{
			CommandDelegation = takeInWorkCommand.CommandDelegation,
			Document = document,
			Profile = profile,
			Slot = takeInWorkCommand.Slot,
			AutoImplement = true
		};

		action.FillBlank(setResponsibleCommand, takeInWorkCommand.Slot);
		return setResponsibleCommand.ToMobileDTO();
	}

	protected AcquaintanceWithDocumentCommandMobileDTO? GetAcquaintanceWith(TakeInWorkDocumentCommand parentCommand)
	{
		// A null result from CreateNestedCommand2 means no acquaintance step. A missing document
		// gives DocumentId its default value.
		if (parentCommand.CreateNestedCommand2<AcquaintanceWithDocumentCommand>() is { } command)
		{
			return new AcquaintanceWithDocumentCommandMobileDTO
			{
				Id = command.Id,
				DocumentId = command.Document?.Id ?? default,
				Profile = command.Profile?.ToMobileDTO(),
				Slot = command.Slot?.ToMobileDTO(),
				Comment = command.Comment,
			};
		}
		
		return null;
	}

	/// <summary>
	/// Unlike set-responsibles, this checks the document type's configured actions for
	/// ImplementDocumentAction and does not resolve an action through the document service.
	/// </summary>
	private ImplementDocumentCommandMobileDTO? GetImplement(TakeInWorkDocumentCommand parentCommand)
	{
		var document = parentCommand.Document;
		var profile = parentCommand.Profile;

		if (document is null || profile is null)
		{
			return null;
		}

		if (!profile.For().Permissions.Contains(ProfilePermission.MakeRegularInWorkActions))
		{
			return null;
		}

		if (document.Type.Actions.OfType<ImplementDocumentAction>().IsEmpty())
		{
			return null;
		}

		if (!parentCommand.CanPassDelegation<ImplementDocumentCommand>())
		{
			return null;
		}

		var implementCommand = new ImplementDocumentCommand
		{
			CommandDelegation = parentCommand.CommandDelegation,
			Document = document,
			Profile = profile,
			Slot = parentCommand.Slot
		};

		return implementCommand.ToMobileDTO();
	}
}
