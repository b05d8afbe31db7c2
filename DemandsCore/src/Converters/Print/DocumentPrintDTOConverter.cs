/*
 * Builds the AutoMapper map from a Document to its print DTO by filling the signature sections
 * from the document's approvement slots. The inner chief and ratifier each become a single print
 * DTO, or null when no such slot exists. Inner employees and outer approvers are flattened by
 * GetWithPreapprovement, so that each slot is preceded by its approved preapprovements.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Printing.DinkToDPF.DTO;

namespace Demands.Core.Converters.Print;

public class DocumentPrintDTOConverter : AutomapperPrintDTOConverter<Document, DocumentPrintDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<Document, DocumentPrintDTO> config)
	{
		base.ConfigureToDTO(config);
		config
		   .ForMember(x => x.Receivers,
		              x =>
		              {
			              // Receiver slots are passed through as returned, with no preapprovement
			              // interleaving.
			              x.MapFrom((d, _) => d.GetReceiverApprovementSlots());
		              })
		   .ForMember(x => x.InnerChief,
		              x =>
		              {
			              x.MapFrom((d, _) => d.GetInnerChiefApprovementSlot()?.ToPrintDTO());
		              })
		   .ForMember(x => x.Ratifier,
		              x =>
		              {
			              x.MapFrom((d, _) => d.GetRatifierApprovementSlot()?.ToPrintDTO());
		              })
		   .ForMember(x => x.InnerEmployees,
		              x =>
		              {
			              x.MapFrom((d, _) => GetWithPreapprovement(d.GetInnerEmployeesApprovementSlots()));
		              })
		   .ForMember(x => x.OuterApprovers,
		              x =>
		              {
			              x.MapFrom((d, _) => GetWithPreapprovement(d.GetOuterApprovementSlots()));
		              });
	}

	private List<SignatureSlotPrintDTO> GetWithPreapprovement(IEnumerable<ApprovementSlot> slots)
	{
		List<SignatureSlotPrintDTO> result = new List<SignatureSlotPrintDTO>();
		// Slots are emitted in ascending Order, and each slot's approved preapprovements come
		// first, oldest StartDate first, followed by the slot itself. For example, slot A (Order
		// 1) with preapprovements started on days 5 and 3 yields [pre day 3, pre day 5, A].
		foreach (ApprovementSlot slot in slots.OrderBy(x => x.Order))
		{
			slot.ApprovedPreapprovement()
			    .OrderBy(x => x.StartDate)
			    .Select(x => x.ToPrintDTO())
			    .ToList()
			    .ForEach(result.Add);
			result.Add(slot.ToPrintDTO());
		}

		return result;
	}
}
