/*
 * Maps a discussion message to a mobile DTO of its attachments, one way only, copying CreateTime
 * into CreateDate. After mapping, each saved attachment in the DTO is linked to the attachment of
 * the message's document that EqualsByHash matches, when there is one.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Mobile.DTO.Discussion;
using Demands.Services;
using System.Linq;
using static Demands.Common.TaskEx;
using static Demands.Application.Mobile.MobileDTOExtensions;

namespace Demands.Core.Converters.Mobile
{
    public class DiscussionMessageAttachmentsMobileDTOConverter : AutomapperMobileDTOConverter<DiscussionMessage, DiscussionMessageAttachmentsMobileDTO>
    {
        private IDocumentService DocumentApi => Service<IDocumentService>.GetInstance();

        protected override bool OnlyConvertToDTO
        {
            get { return true; }
        }

        protected override void ConfigureToDTO(IMappingExpression<DiscussionMessage, DiscussionMessageAttachmentsMobileDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.CreateDate, opts => opts.MapFrom(x => x.CreateTime))
                .AfterMap(AfterMap);
        }

        private void AfterMap(DiscussionMessage message, DiscussionMessageAttachmentsMobileDTO dto)
        {
            // Messages without attachments skip loading the document.
            if (message.Attachments.Any())
            {
                // The document is loaded once for the whole message and waited on through RunSync,
                // since the AfterMap callback is not async.
                var document = RunSync(async () => await DocumentApi.Get(message.DocumentId));
                foreach (var messageAttachment in message.Attachments)
                {
                    // Attachments not saved yet have no Id and cannot be matched to a DTO attachment.
                    if (messageAttachment.Id == default)
                        continue;
                    // Single throws if the DTO holds no attachment with this Id or more than one.
                    var dtoAttachment = dto.Attachments.Single(x => x.Id == messageAttachment.Id);
                    // The first document attachment equal by hash is converted with ToMobileDTO;
                    // with no match SameDocumentAttachment is null.
                    dtoAttachment.SameDocumentAttachment = document.Attachments.FirstOrDefault(x => x.EqualsByHash(messageAttachment))?.ToMobileDTO();
                }
            }
        }
    }
}
