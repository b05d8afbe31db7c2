/*
 * Maps a discussion message to its attachments view DTO in one direction only. After AutoMapper
 * fills the members, AfterMap pairs each message attachment's DTO with the first attachment of the
 * message's document that has an equal hash. That document is fetched from the document service.
 */
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Discussion;
using Demands.Application.View.DTO.Queries.Discussion;
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Extensions;
using Demands.Services;

namespace Demands.Core.Converters.View.Discussion;

public class DiscussionMessageAttachmentsViewDTOConverter : AutomapperViewDTOConverter<DiscussionMessage, DiscussionMessageAttachmentsViewDTO>
{
    private IDocumentService DocumentApi => Service<IDocumentService>.GetInstance();

    protected override bool OnlyConvertToDTO => true;

    protected override void ConfigureToDTO(IMappingExpression<DiscussionMessage, DiscussionMessageAttachmentsViewDTO> config)
    {
        base.ConfigureToDTO(config);

        // DownloadAttachmentQueries is left for AutoMapper to skip, and CreateDate is taken from
        // CreateTime because the names differ.
        config.ForMember(
                  x => x.DownloadAttachmentQueries,
                  x => x.Ignore())
              .ForMember(
                  x => x.CreateDate,
                  opts => opts.MapFrom(x => x.CreateTime))
              .AfterMap(AfterMap);
    }

    private void AfterMap(DiscussionMessage message, DiscussionMessageAttachmentsViewDTO dto)
    {
        if(message.Attachments.Any())
        {
            // The document is fetched once, blocking on the async call, and only when the message
            // has attachments.
            var document = TaskEx.RunSync(async () => await DocumentApi.Get(message.DocumentId));

            foreach(var messageAttachment in message.Attachments)
            {
                // Single throws unless exactly one attachment DTO has this Id, so the mapped
                // Attachments list must mirror the message's attachments.
                var attachment = dto.Attachments.Single(x => x.Id == messageAttachment.Id);
                // When no document attachment matches by hash, SameDocumentAttachment stays null.
                attachment.SameDocumentAttachment = document.Attachments.FirstOrDefault(x => x.EqualsByHash(messageAttachment))?.ToViewDTO();
            }
        }
    }
}
