/*
 * Maps empowerment slots to view DTOs, computing a ShowFullScratch flag from the current holders
 * and the signing state. Going back, a DTO or a Guid is resolved to an existing slot of the
 * document found under the "Document" mapping context item.
 */
using System;
using System.Linq;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Signatures;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Services.Extensions;
using AutoMapper;

namespace Demands.Core.Converters.View.Signatures
{
	public class EmpowermentSlotViewDTOConverter : AutomapperViewDTOConverter<EmpowermentSlot, EmpowermentSlotViewDTO>
	{
		public override void Configure(MapperConfigurationExpression config)
		{
			config.CreateMap<EmpowermentSlot, EmpowermentSlotViewDTO>()
				.ForMember(x => x.ShowFullScratch, x => x.MapFrom(GetShowFullScratch));

			config.CreateMap<EmpowermentSlotViewDTO, EmpowermentSlot>()
				.ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto.Id));
			config.CreateMap<Guid, EmpowermentSlot>().ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto));
		}

		private EmpowermentSlot Get(Document document, Guid id)
		{
			// Returns null when no slot matches; throws if more than one slot shares the id.
			return document.Empowerment.SingleOrDefault(x => x.Id == id);
		}

		private bool GetShowFullScratch(EmpowermentSlot slot, EmpowermentSlotViewDTO a)
		{
			// True only while the slot is unsigned and its owner's id is among the holders from
			// UserService.GetHolders; a signed slot always yields false.
			return UserService.GetHolders().Contains(slot.Owner.Id) && !slot.IsSigned();
		}
	}
}
