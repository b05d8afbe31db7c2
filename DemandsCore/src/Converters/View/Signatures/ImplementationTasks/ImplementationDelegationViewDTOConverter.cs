/*
 * Maps implementation delegations to view DTOs through the shared slot logic, with the slot taken
 * from delegation.Slot. The reverse direction builds no new objects. A DTO or a bare Guid is
 * resolved by Id to an existing delegation of the Document that the caller must place in the
 * mapping context's Items under "Document". IsEdited, Owner and Purpose are left unmapped toward
 * the DTO, while TaskId and PersonalComment are computed.
 */
using System;
using System.Linq;
using AutoMapper;
using Demands.Core.Model.Commands;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services;

namespace Demands.Core.Converters.View.Signatures.ImplementationTasks;

public class ImplementationDelegationViewDTOConverter : BaseImplementationSlotViewDTOConverter<ImplementationDelegation, ImplementationDelegationViewDTO>
{
	/// <summary>
	/// Read from the user service on each access, so it reflects the current user.
	/// </summary>
	private static AggregatedProfile AggregatedProfile => Demands.Core.Service<IUserService>.GetInstance().User.AggregatedProfile;
	
	protected override Func<ImplementationDelegation, ImplementationSlot> GetSlot => delegation => delegation.Slot;

	public override void Configure(MapperConfigurationExpression config)
	{
		base.Configure(config);
		// Lets a bare Guid map straight to a delegation of the document held in Items["Document"].
		config.CreateMap<Guid, ImplementationDelegation>().ConvertUsing((dto, x, c) =>
		{
			var document = (Document)c.Items["Document"];
			return Get(document, dto);
		});
	}

	protected override void ConfigureToDTO(IMappingExpression<ImplementationDelegation, ImplementationDelegationViewDTO> config)
	{
		base.ConfigureToDTO(config);
		// Ignoring IsEdited switches off the base edit-draft check for delegations.
		config.ForMember(x => x.IsEdited, x => x.Ignore())
			.ForMember(x => x.TaskId, x => x.MapFrom(GetTaskId))
			.ForMember(x => x.Owner, x => x.Ignore())
			.ForMember(x => x.Purpose, x => x.Ignore());
	}
	
	protected override void ConfigureFromDTO(IMappingExpression<ImplementationDelegationViewDTO, ImplementationDelegation> config)
	{
		base.ConfigureFromDTO(config);
		config.ConvertUsing((dto, _, c) =>
		{
			var document = (Document)c.Items["Document"];
			return Get(document, dto);
		});
	}
	
	private ImplementationDelegation Get(Document document, Guid id)
	{
		// Searches the delegations of every implementation slot of the document. SingleOrDefault
		// gives null when no Id matches and throws if two delegations share the Id.
		return document.Implementation
			.SelectMany(x => x.Delegations)
			.SingleOrDefault(x => x.Id == id);
	}
	
	private ImplementationDelegation Get(Document document, ImplementationDelegationViewDTO dto)
	{
		// A null DTO maps to null instead of being looked up.
		return dto != null ? Get(document, dto.Id) : null;
	}
	
	private static Guid? GetTaskId(ImplementationDelegation delegation, ImplementationDelegationViewDTO a)
	{
		// The task is chosen in this order: the delegation's own task, then the first ancestor in
		// GetAncestorDelegations order that has one, then the slot's task.
		if (delegation.Slot?.Document == null)
			return null;

		if (delegation.Task != null)
			return delegation.Task.Id;
		
		foreach (var d in delegation.GetAncestorDelegations())
			if (d.Task != null)
				return d.Task.Id;
		
		return delegation.Slot.Task?.Id;
	}
	
	protected override string GetPersonalComment(ImplementationDelegation delegation, ImplementationDelegationViewDTO a)
	{
		if (delegation.Slot?.Document == null)
			return null;
		
		// Uses the current user's aggregated profile rather than the converter's Profile.
		return delegation.GetPersonalComment(AggregatedProfile);
	}
}
