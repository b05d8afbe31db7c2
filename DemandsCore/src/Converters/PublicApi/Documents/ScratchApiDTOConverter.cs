/*
 * Maps Scratch to its API DTO with OnlyConvertToDTO turned on, keeping the base converter's member
 * mapping. It adds AttachmentId, which is the attachment's Id, or null when the scratch has no
 * attachment.
 */
using AutoMapper;
using Demands.Application.Api;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.DTO.DocumentDetails;

namespace Demands.Core.Converters.PublicApi.Documents;

public class ScratchApiDTOConverter : AutomapperApiDTOConverter<Scratch, ScratchApiDTO>
{
	protected override bool OnlyConvertToDTO => true;

	protected override void ConfigureToDTO(IMappingExpression<Scratch, ScratchApiDTO> config)
	{
		base.ConfigureToDTO(config);
		config
			.ForMember(
				x => x.AttachmentId, x =>
				                     {
					                     x.MapFrom((s, _) => s.Attachment?.Id);
				                     });
	}
}
