/*
 * Handles the mobile "take in work with responsibility" command, following the same
 * draft-then-execute flow as plain take-in-work. The generic base does the work, and the
 * non-generic subclass fixes the document type to Document. The delegation's AllowImplement flag
 * decides between two alternatives: an implement step is offered only when the flag is set, and a
 * mark-as-ready-for-implement step only when it is not, so at most one of them is drafted. Each
 * insist flag is true only when the real employee matches a well-known employee id constant.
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

/// <summary>
/// Concrete handler for documents of the base Document type.
/// </summary>
public class TakeInWorkResponsibilityDocumentCommandMobileHandler : TakeInWorkResponsibilityDocumentCommandMobileHandler<Document>
{
	public TakeInWorkResponsibilityDocumentCommandMobileHandler(IUserService userService, IDocumentService documentService)
		: base(userService, documentService)
	{
	}
}


public abstract class TakeInWorkResponsibilityDocumentCommandMobileHandler<TDocument> : DocumentCommandMobileHandler<TakeInWorkResponsibilityDocumentCommand, TakeInWorkResponsibilityDocumentCommandMobileDTO, TDocument>
	where TDocument : Document
{
	protected TakeInWorkResponsibilityDocumentCommandMobileHandler(IUserService userService, IDocumentService documentService)
		: base(userService, documentService)
	{
	}

	protected override void FillDraft(TakeInWorkResponsibilityDocumentCommandMobileDTO draft, TakeInWorkResponsibilityDocumentCommand command)
	{
		draft.SetResponsiblesCommand = GetSetResponsibles(command);
		draft.AcquaintanceWithCommand = GetAcquaintanceWith(command);
		draft.MarkAsReadyForImplementCommand = GetMarkAsReadyForImplement(command);
		// The insist flags call the matching builders again, so each flag is null exactly when its
		// command is null.
		draft.InsistOnMarkingAsReadyForImplement = GetInsistOnMarkingAsReadyForImplement(command);
		draft.ImplementCommand = GetImplement(command);
		draft.InsistOnImplementing = GetInsistOnImplementing(command);
	}

	protected override async Task ExecuteAsync(TakeInWorkResponsibilityDocumentCommandMobileDTO mobileDTO, TDocument document, CancellationToken ct)
	{
		if (mobileDTO.AcquaintanceWithCommand is not null)
		{
			var command = mobileDTO.AcquaintanceWithCommand.FromMobileDTO(document);
			await DocumentService.ExecuteCommand(command);
		}

		var takeInWorkResponsibilityCommand = mobileDTO.FromMobileDTO<TakeInWorkResponsibilityDocumentCommand>(document);
		await DocumentService.ExecuteCommand(takeInWorkResponsibilityCommand);

		if (mobileDTO.SetResponsiblesCommand is not null)
		{
			var setResponsiblesCommand = mobileDTO.SetResponsiblesCommand.FromMobileDTO<SetResponsiblesDocumentCommand>(document);
			// Here the granter delegation comes directly from the executed command's Delegation,
			// not from a lookup on the slot.
			setResponsiblesCommand.GranterDelegation = takeInWorkResponsibilityCommand.Delegation;
			await DocumentService.ExecuteCommand(setResponsiblesCommand);
		}

		// The else branch means mark-as-ready runs only when no implement command was sent. For
		// example, a draft built under AllowImplement = false carries only mark-as-ready, so that
		// branch runs.
		if (mobileDTO.ImplementCommand is not null)
		{
			var command = mobileDTO.ImplementCommand.FromMobileDTO(document);
			await DocumentService.ExecuteCommand(command);
		}
		else if (mobileDTO.MarkAsReadyForImplementCommand is not null)
		{
			var command = mobileDTO.MarkAsReadyForImplementCommand.FromMobileDTO(document);
			await DocumentService.ExecuteCommand(command);
		}
	}

	/// <summary>
	/// Has no null guard, so a null document fails on document.Type. The document type must list a
	/// SetResponsiblesDocumentAction, and delegation must pass, before the service is asked for an
	/// ISetResponsiblesDocumentAction. The command it builds has AutoImplement set to true and is
	/// filled by the action for the slot.
	/// </summary>
	protected SetResponsiblesDocumentCommandMobileDTO? GetSetResponsibles(TakeInWorkResponsibilityDocumentCommand takeInWorkCommand)
	{
		var document = takeInWorkCommand.Document;
		var profile = takeInWorkCommand.Profile;

		if (!profile.For().Permissions.Contains(ProfilePermission.SetResponsibles))
		{
			return null;
		}

		if (document.Type.Actions.OfType<SetResponsiblesDocumentAction>().IsEmpty())
		{
			return null;
		}

		if (!takeInWorkCommand.CanPassDelegation<SetResponsiblesDocumentCommand>())
		{
			return null;
		}

		if (DocumentService.GetActionFor<SetResponsiblesDocumentCommand>(document, profile) is not ISetResponsiblesDocumentAction action)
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

	protected AcquaintanceWithDocumentCommandMobileDTO? GetAcquaintanceWith(TakeInWorkResponsibilityDocumentCommand parentCommand)
	{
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
	/// Offered only when the delegation does not allow implementing, so it never coexists with
	/// GetImplement's result. The built command carries the parent's Delegation.
	/// </summary>
	protected MarkAsReadyForImplementDocumentCommandMobileDTO? GetMarkAsReadyForImplement(TakeInWorkResponsibilityDocumentCommand parentCommand)
	{
		var document = parentCommand.Document;
		var profile = parentCommand.Profile;

		if (parentCommand.Delegation.AllowImplement)
		{
			return null;
		}

		if (!profile.For().Permissions.Contains(ProfilePermission.MakeRegularInWorkActions))
		{
			return null;
		}

		if (document.Type.Actions.OfType<MarkAsReadyForImplementDocumentAction>().IsEmpty())
		{
			return null;
		}

		if (!parentCommand.CanPassDelegation<MarkAsReadyForImplementDocumentCommand>())
		{
			return null;
		}

		var markAsReadyForImplementCommand = new MarkAsReadyForImplementDocumentCommand
		{
			CommandDelegation = parentCommand.CommandDelegation,
			Document = document,
			Profile = profile,
			Slot = parentCommand.Slot,
			Delegation = parentCommand.Delegation
		};

		return markAsReadyForImplementCommand.ToMobileDTO();
	}

	protected bool? GetInsistOnMarkingAsReadyForImplement(TakeInWorkResponsibilityDocumentCommand parentCommand)
	{
		// Null when no mark-as-ready step exists. Otherwise it compares the profile's real
		// employee id with the well-known constant, giving true for that employee and false for
		// anyone else.
		return GetMarkAsReadyForImplement(parentCommand) is null
			? default
			: parentCommand.Profile.RealEmployee.Id == WellKnown.Employees.DrobyshevaTVId;
	}

	/// <summary>
	/// Mirrors GetMarkAsReadyForImplement with the opposite AllowImplement condition. It also
	/// requires the MakeRegularInWorkActions permission and an ImplementDocumentAction on the
	/// document type.
	/// </summary>
	private ImplementDocumentCommandMobileDTO? GetImplement(TakeInWorkResponsibilityDocumentCommand parentCommand)
	{
		var document = parentCommand.Document;
		var profile = parentCommand.Profile;

		if (!parentCommand.Delegation.AllowImplement)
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

	private bool? GetInsistOnImplementing(TakeInWorkResponsibilityDocumentCommand parentCommand)
	{
		// Follows the same rule as the mark-as-ready flag: null with no implement step, otherwise
		// true only for the well-known employee id.
		return GetImplement(parentCommand) is null
			? default
			: parentCommand.Profile.RealEmployee.Id == WellKnown.Employees.DrobyshevaTVId;
	}
}
