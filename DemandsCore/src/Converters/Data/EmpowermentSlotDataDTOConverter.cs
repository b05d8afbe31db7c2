/*
 * Maps an empowerment signature slot to and from its transfer model, on top of the shared
 * signature slot mapping. The sender appointment travels as its id. Delegated command types travel
 * as names: going out, the resolver turns each Type into a name, and coming back, it turns each
 * name into a Type, so both directions depend on the same resolver.
 */
using AutoMapper;
using Demands.Core.Converters.Data;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Core.Converters.Data;

/// <summary>
/// Конвертер слота доверенности
/// </summary>
public class EmpowermentSlotDataDTOConverter : SignatureSlotDataDTOConverter<EmpowermentSlot, EmpowermentSlotDataDTO>
{
	private IDocumentCommandTypeNameResolver DocumentCommandTypeNameResolver => Service<IDocumentCommandTypeNameResolver>.GetInstance();

	protected override void ConfigureToDTO(IMappingExpression<EmpowermentSlot, EmpowermentSlotDataDTO> config)
	{
		base.ConfigureToDTO(config);
		config
			.ForMember(x => x.SenderAppointmentId, x => x.MapFrom(s => s.Sender.Id))
			.ForMember(x => x.DelegatedCommandsTypes, x => x.MapFrom(GetDelegatedCommandsTypes));
	}

	protected override void ConfigureFromDTO(IMappingExpression<EmpowermentSlotDataDTO, EmpowermentSlot> config)
	{
		base.ConfigureFromDTO(config);
		config
			.ForMember(x => x.Sender, x => x.MapFrom((s, _) => s.SenderAppointmentId.ToAppointment()))
			.ForMember(x => x.DelegatedCommandsTypes, x => x.MapFrom(GetDelegatedCommandsTypes));
	}

	private List<string> GetDelegatedCommandsTypes(EmpowermentSlot slot, EmpowermentSlotDataDTO _)
	{
		return slot.DelegatedCommandsTypes.Select(x => DocumentCommandTypeNameResolver.GetName(x)).ToList();
	}

	/// <summary>
	/// Each name yields one Type, in the same order as the names in the DTO.
	/// </summary>
	private List<Type> GetDelegatedCommandsTypes(EmpowermentSlotDataDTO slot, EmpowermentSlot _)
	{
		return slot.DelegatedCommandsTypes.Select(x => DocumentCommandTypeNameResolver.GetType(x)).ToList();
	}
}
