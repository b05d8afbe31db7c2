/*
 * Maps attachments to API objects and back. Outward, the stored file name is split into a name and
 * an extension. Inward, the hash is never taken from the caller, and a missing file name is
 * rebuilt from the two parts after the base mapping.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.DTO.DocumentDetails;
using System.IO;

namespace Demands.Core.Converters.PublicApi.Documents
{
	public class AttachmentApiDTOConverter : AutomapperApiDTOConverter<Attachment, AttachmentApiDTO>
	{
		protected override void ConfigureToDTO(IMappingExpression<Attachment, AttachmentApiDTO> config)
		{
			base.ConfigureToDTO(config);
			config.ForMember(x => x.Name, x => x.MapFrom((a, _) => Path.GetFileNameWithoutExtension(a.FileName)));
			config.ForMember(x => x.Extension, x => x.MapFrom((a, _) => Path.GetExtension(a.FileName)));
		}


		protected override void ConfigureFromDTO(IMappingExpression<AttachmentApiDTO, Attachment> config)
		{
			base.ConfigureFromDTO(config);
			config.ForMember(x => x.Hash, x => x.Ignore())
					.AfterMap(AfterConvertFrom);
		}

		private void AfterConvertFrom(AttachmentApiDTO dto, Attachment attachment)
		{
			if (dto.FileName.IsNullOrEmpty())
			{
				// A dot is added only when it is missing: name "report" with extension "pdf" or
				// ".pdf" gives "report.pdf", and an empty extension leaves the bare name.
				var ext = (dto.Extension.IsNullOrEmpty() || dto.Extension.StartsWith(".")) ? dto.Extension : "." + dto.Extension;
				attachment.FileName = dto.Name + ext;
			}
		}
	}
}
