/*
 * Maps discussion messages to their mobile DTOs and back through AutoMapper. Toward the DTO, read
 * flags and the sender's profile id are computed from the message. An after-map step then links
 * each saved attachment to the matching attachment of the message's document. Back from the DTO,
 * server-owned members are left untouched, and an empty id keeps the existing one.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;
using Demands.Application.Mobile;
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Extensions;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Discussion;
using Demands.Mobile.DTO.Employee;
using Demands.Services;

namespace Demands.Core.Converters.Mobile
{
    public class DiscussionMessageMobileDTOConverter
        : AutomapperMobileDTOConverter<DiscussionMessage, DiscussionMessageMobileDTO>
    {
        IDocumentService DocumentApi => Service<IDocumentService>.GetInstance();

        protected override void ConfigureToDTO(IMappingExpression<DiscussionMessage, DiscussionMessageMobileDTO> config)
        {
            base.ConfigureToDTO(config);
            config.ForMember(x => x.IsRead, x => x.MapFrom((c, _) => c.IsRead()))
                .ForMember(x => x.IsReadByMyself, x => x.MapFrom((c, _) => c.IsReadBy(Profile.RealEmployee)))
                .ForMember(x => x.DocumentId, x => x.Ignore())
                .ForMember(x => x.ProfileId, x => x
                    .MapFrom(c => c.SenderProfile.Id))
                .AfterMap(AfterMap);
        }

        private void AfterMap(DiscussionMessage message, DiscussionMessageMobileDTO dto)
        {
            // The document is fetched only when there are attachments to compare, blocking on the
            // async call, so a message without attachments costs no document lookup.
            if (message.Attachments.Any())
            {
                var document = TaskEx.RunSync(async () => await DocumentApi.Get(message.DocumentId));

                foreach (var messageAttachment in message.Attachments)
                {
                    // Attachments with an empty id are left as mapped. Single throws unless
                    // exactly one DTO attachment has the same id, and SameDocumentAttachment
                    // becomes null when no document attachment has an equal hash.
                    if (messageAttachment.Id != Guid.Empty)
                    {
                        var messageAttachmentDTO = dto.Attachments.Single(x => x.Id == messageAttachment.Id);
                        messageAttachmentDTO.SameDocumentAttachment = document.Attachments.FirstOrDefault(x => x.EqualsByHash(messageAttachment))?.ToMobileDTO();
                    }
                }
            }
        }

        protected override void ConfigureFromDTO(IMappingExpression<DiscussionMessageMobileDTO, DiscussionMessage> config)
        {
            base.ConfigureFromDTO(config);
            config.ForMember(x => x.CreateTime, x => x.Ignore())
                .ForMember(x => x.Readouts, x => x.Ignore())
                .ForMember(x => x.SenderProfile, x => x.Ignore())
                .ForMember(x => x.Quote, x => x.Ignore())
                .ForMember(x => x.Id, x => x
                    .MapFrom((dto, m) => dto.Id == default ? m.Id : dto.Id));
        }
    }
}
