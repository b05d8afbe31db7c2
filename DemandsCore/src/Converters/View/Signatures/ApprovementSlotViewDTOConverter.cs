/*
 * Configures AutoMapper mappings between approval slots and their view DTOs in both directions.
 * Going to the DTO, the responsible party and the last delegation date are computed from the slot.
 * After mapping, the signature comment is passed through the shared comment formatter together
 * with the slot's document. Going back, a DTO or a bare Guid is resolved to an existing slot of
 * the document that the caller places under the "Document" key of the mapping context items.
 */
using System;
using AutoMapper;
using System.Linq;
using Demands.Application.Extensions;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Services.PostNames;
using Demands.Core.Model.Documents;
using Demands.Application.View.DTO.Employees;
using Demands.Services;

namespace Demands.Core.Converters.View.Signatures
{
	public class ApprovementSlotViewDTOConverter : AutomapperViewDTOConverter<ApprovementSlot, ApprovementSlotViewDTO>
	{
		private static IDocumentCommentFormatter CommentFormatter => Service<IDocumentCommentFormatter>.GetInstance();

		public override void Configure(MapperConfigurationExpression config)
		{
			config.CreateMap<ApprovementSlot, ApprovementSlotViewDTO>()
				.ForMember(x => x.Responsible, x => x.MapFrom((s, a) => s.GetResponsible().ToViewDTO()))
				.ForMember(x => x.LastDelegationDate, x => x.MapFrom((s, _) => s.GetLastDelegation()?.Date))
				.AfterMap((model, dto, context) =>
				{
					// Formatting needs both a mapped signature and the owning document; if either
					// is missing, the comment stays exactly as mapped.
					if (dto.Signature != null && model.Document != null)
						dto.Signature.Comment = CommentFormatter.Process(dto.Signature.Comment, model.Document);
				});

			config.CreateMap<ApprovementSlotViewDTO, ApprovementSlot>()
				.ConvertUsing((dto, x, c) => dto != null ? Get((Document)c.Items["Document"], dto.Id) : null);
			config.CreateMap<Guid, ApprovementSlot>().ConvertUsing((dto, x, c) => Get((Document)c.Items["Document"], dto));
		}

		private ApprovementSlot Get(Document document, System.Guid id)
		{
			// SingleOrDefault returns null when no slot has the id and throws when several do, so
			// ids must be unique within one document.
			return document.Approvement.SingleOrDefault(x => x.Id == id);
		}
	}
}
