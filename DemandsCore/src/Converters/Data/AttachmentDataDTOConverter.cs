/*
 * Maps attachments to and from data DTOs. Name and Extension are not written to the DTO. Inbound,
 * an after-map step builds FileName from Name and Extension when the DTO has none, then strips any
 * trailing dots.
 */
using System;
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Organization;

namespace Demands.Core.Converters.Data
{
    public class AttachmentDataDTOConverter : AutomapperDataDTOConverter<Attachment, AttachmentDataDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<Attachment, AttachmentDataDTO> config)
        {
            base.ConfigureToDTO(config);

            // These DTO members stay unset when converting to the DTO.
            config
                .ForMember(x => x.Name, x => x.Ignore())
                .ForMember(x => x.Extension, x => x.Ignore());

        }

        protected override void ConfigureFromDTO(IMappingExpression<AttachmentDataDTO, Attachment> config)
        {
            base.ConfigureFromDTO(config);
            config.AfterMap(AfterConvertFrom);
        }

        private void AfterConvertFrom(AttachmentDataDTO dto, Attachment attachment)
        {
            if (dto.FileName.IsNullOrEmpty())
            {
                //лишние точки никому не нужны.
                var extension = string.IsNullOrEmpty(dto.Extension) || dto.Extension.StartsWith(".") ? dto.Extension : "." + dto.Extension;
                attachment.FileName = dto.Name + extension;
            }
            if (attachment.FileName.EndsWith('.')) //FileName = "Имя файла." случается, когда attachment.Extension = null/empty
            {
                // TrimEnd removes every trailing dot, so "a.." becomes "a". This check runs
                // whether or not FileName was built above.
                attachment.FileName = attachment.FileName.TrimEnd('.');
            }
        }
    }
}
