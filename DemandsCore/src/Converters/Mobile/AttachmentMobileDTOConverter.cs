/*
 * Converts attachments both ways between the domain model and the mobile DTO; the DTO carries the
 * file name split into Name and Extension, while the entity keeps it whole in FileName.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Mobile.DTO;
using System.IO;

namespace Demands.Core.Converters.Mobile
{
    public class AttachmentMobileDTOConverter : AutomapperMobileDTOConverter<Attachment, AttachmentMobileDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<AttachmentMobileDTO, Attachment> config)
        {
            base.ConfigureFromDTO(config);

            // Hash is never taken from the DTO; FileName is rebuilt from the DTO's two parts by
            // GetFileName.
            config.ForMember(x => x.Hash, x => x.Ignore())
                  .ForMember(x => x.FileName, x => x.MapFrom(GetFileName));

        }

        protected override void ConfigureToDTO(IMappingExpression<Attachment, AttachmentMobileDTO> config)
        {
            base.ConfigureToDTO(config);

            // Path.GetExtension keeps the dot, so "report.pdf" becomes Name "report" and Extension
            // ".pdf"; SameDocumentAttachment is not filled by this map.
            config.ForMember(x => x.SameDocumentAttachment, x => x.Ignore())

                .ForMember(x => x.Name, x => x.MapFrom((a, _) => Path.GetFileNameWithoutExtension(a.FileName)))
                .ForMember(x => x.Extension, x => x.MapFrom((a, _) => Path.GetExtension(a.FileName)));

        }

        private string GetFileName(AttachmentMobileDTO dto, Attachment attachment)
        {
            // A dot is added only when missing, so Name "report" with Extension "pdf" or ".pdf"
            // both give "report.pdf", matching the split made on the way out; a null or empty
            // Extension leaves the name as it is.
            var extension = (dto.Extension.IsNullOrEmpty() || dto.Extension.StartsWith(".")) ? dto.Extension : "." + dto.Extension;

            return dto.Name + extension;
        }

    }
}
