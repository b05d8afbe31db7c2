/*
 * Base for AutoMapper converters that turn a signature source into a view DTO describing an
 * implementation slot's state for the current Profile. Subclasses supply GetSlot to reach the
 * ImplementationSlot from the source. Each computed member resolves the slot again and returns
 * null or false when the slot, or for most members its document, is absent. Deadline and the
 * expiry flags are judged against Profile.Appointment. PersonalComment defaults to null and can be
 * overridden.
 */
using System;
using System.Linq;
using AutoMapper;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Core.Converters.View.Signatures.ImplementationTasks;

public abstract class BaseImplementationSlotViewDTOConverter<TSlot, TSlotViewDTO> : AutomapperViewDTOConverter<TSlot, TSlotViewDTO>
	where TSlot : ISignatureSlot
	where TSlotViewDTO : BaseImplementationSlotViewDTO
{
	/// <summary>
	/// Resolved from the service locator on every access rather than cached in a field.
	/// </summary>
	private static IDocumentService DocumentService => Demands.Core.Service<IDocumentService>.GetInstance();
	
	/// <summary>
	/// Subclasses provide this; it may yield null, and every resolver below checks for that.
	/// </summary>
	protected abstract Func<TSlot, ImplementationSlot> GetSlot { get; }

	protected override void ConfigureToDTO(IMappingExpression<TSlot, TSlotViewDTO> config)
	{
		// The inherited configuration is applied first, and the member mappings below are layered
		// on top of it.
		base.ConfigureToDTO(config);
		config.ForMember(x => x.IsEdited, x => x.MapFrom(GetIsEdited))
			.ForMember(x => x.IsDeadlineExpired, x => x.MapFrom(GetIsDeadlineExpired))
			.ForMember(x => x.IsPredeadlineExpired, x => x.MapFrom(GetIsPredeadlineExpired))
			.ForMember(x => x.Deadline, x => x.MapFrom(GetDeadline))
			.ForMember(x => x.PersonalComment, x => x.MapFrom(GetPersonalComment));
	}
	
	private DateTime? GetDeadline(TSlot signature, TSlotViewDTO a)
	{
		var slot = GetSlot(signature);
		if (slot == null)
			return null;
		
		if (slot.Document != null)
		{
			// The earliest set deadline among this appointment's delegations takes precedence over
			// the slot's own. For example, delegation deadlines of none, the 5th and the 3rd give
			// the 3rd, because Min over nullable values skips nulls. If no delegation has a
			// deadline, the slot's Deadline is used.
			var d = slot.GetDelegations(Profile.Appointment);
			if (d.Any(x => x.Deadline.HasValue))
				return d.Min(x => x.Deadline);
		}

		return slot.Deadline;
	}
	
	private bool GetIsEdited(TSlot signature, TSlotViewDTO a)
	{
		var slot = GetSlot(signature);
		if (slot?.Document == null)
			return false;

		// The slot counts as edited only when the profile has an edit action for the document,
		// that action can execute, and a draft of that command targets this exact slot by Id.
		var action = DocumentService.GetActionFor<EditImplementationSlotDocumentCommand>(slot.Document, Profile);
		if (action == null)
			return false;
		
		if (!action.CanExecute(slot.Document, Profile))
			return false;
		
		return slot.Document.GetCommandDrafts<EditImplementationSlotDocumentCommand>(Profile).Any(x => x.Slot.Id == slot.Id);
	}
	
	private bool GetIsDeadlineExpired(TSlot signature, TSlotViewDTO a)
	{
		var slot = GetSlot(signature);
		if (slot?.Document == null)
			return false;
		
		return slot.Document.IsDeadlineExpired(slot, Profile.Appointment);
	}

	private bool GetIsPredeadlineExpired(TSlot signature, TSlotViewDTO a)
	{
		var slot = GetSlot(signature);
		if (slot?.Document == null)
			return false;
		
		return slot.Document.IsPredeadlineExpired(slot, Profile.Appointment);
	}
	
	/// <summary>
	/// The base version maps no comment; ImplementationDelegationViewDTOConverter overrides it.
	/// </summary>
	protected virtual string GetPersonalComment(TSlot signature, TSlotViewDTO a)
	{
		return null;
	}
}
