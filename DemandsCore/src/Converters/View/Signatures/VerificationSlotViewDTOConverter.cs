/*
 * Maps verification slots to view DTOs and adds ImplementationTaskId from the linked
 * implementation slot's task, giving null if either link is missing. Mapping back, from either a
 * DTO or a Guid, finds the existing slot by Id in the Document passed through the context Items
 * under "Document". No new slot is created.
 */
using System;
using System.Linq;
using AutoMapper;
using AutoMapper.Internal;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.Services.Extensions;

namespace Demands.Core.Converters.View.Signatures;

public class VerificationSlotViewDTOConverter : AutomapperViewDTOConverter<VerificationSlot, VerificationSlotViewDTO>
{
	public override void Configure(MapperConfigurationExpression config)
	{
		// All three maps are defined here directly, without calling base.Configure.
		config.CreateMap<VerificationSlot, VerificationSlotViewDTO>()
			.ForMember(x => x.ImplementationTaskId, x => x.MapFrom((s, _) => s.ImplementationSlot?.Task?.Id));

		config.CreateMap<VerificationSlotViewDTO, VerificationSlot>().ConvertUsing((dto, x, c) =>
		{
			var document = (Document)c.Items["Document"];
			return Get(document, dto.Id);
		});
		
		config.CreateMap<Guid, VerificationSlot>().ConvertUsing((dto, x, c) =>
		{
			var document = (Document)c.Items["Document"];
			return Get(document, dto);
		});
	}
	
	private VerificationSlot Get(Document document, Guid id)
	{
		// Returns null when no slot matches and throws if two slots share the Id.
		return document.Verification.SingleOrDefault(x => x.Id == id);
	}
}
