/*
 * Maps discussion messages to view DTOs and back. Toward the view, read flags are computed for any
 * reader and for the current real employee. After member mapping, each saved attachment is matched
 * by hash against the attachments of the message's document, which is loaded synchronously through
 * the document service. Toward the model, creation time, readouts, sender profile and quote are
 * not taken from the DTO, and an empty DTO Id keeps the existing message Id.
 */
namespace Demands.Core.Converters.View.Discussion;

using AutoMapper;
using Common;
using Core.Model.Documents;
using Model;
using Model.Discussion;
using Model.Extensions;
using Model.Profiles;
using Services;
using Application.View.DTO;
using Application.View.DTO.DocumentDetails;
using Application.View.DTO.Command.Discussion;
using Application.View.DTO.Queries.Discussion;
using Application.View.DTO.Discussion;

/// <summary>
/// Converter для <see cref="DiscussionMessage" />
/// </summary>
public class DiscussionMessageViewDTOConverter : AutomapperViewDTOConverter<DiscussionMessage, DiscussionMessageViewDTO>
{
    /// <summary>
    /// Resolved from the service locator on each access rather than stored.
    /// </summary>
    private IDocumentService DocumentApi => Service<IDocumentService>.GetInstance();

    protected override void ConfigureToDTO(IMappingExpression<DiscussionMessage, DiscussionMessageViewDTO> config)
    {
        base.ConfigureToDTO(config);
        config.ForMember(x => x.IsRead, x => x.MapFrom((c, _) => c.IsRead()))
              .ForMember(x => x.IsReadByMyself, x => x.MapFrom((c, _) => c.IsReadBy(User.RealEmployee)))
              .ForMember(x => x.DocumentId, x => x.Ignore())
              .ForMember(x => x.DownloadAttachmentQueries, x => x.Ignore())
              .ForMember(x => x.EditDiscussionMessageCommand, x => x.Ignore())
              .ForMember(x => x.DeleteDiscussionMessageCommand, x => x.Ignore())
              .AfterMap(AfterMap);
    }

    protected override void ConfigureFromDTO(IMappingExpression<DiscussionMessageViewDTO, DiscussionMessage> config)
    {
        base.ConfigureFromDTO(config);
        config.ForMember(x => x.CreateTime, x => x.Ignore())
              .ForMember(x => x.Readouts, x => x.Ignore())
              .ForMember(x => x.SenderProfile, x => x.Ignore())
              .ForMember(x => x.Quote, x => x.Ignore())
              .ForMember(x => x.Id, x => x.MapFrom((dto, m) => dto.Id == Guid.Empty ? m.Id : dto.Id));
    }

    private void AfterMap(DiscussionMessage message, DiscussionMessageViewDTO dto)
    {
        // Добавим дополнительную информацию для вложений (если есть)
        if (message.Attachments.Any())
        {
            // Если имеются вложения, значит точно есть документ
            var document = TaskEx.RunSync(async () => await DocumentApi.Get(message.DocumentId));

            foreach (var messageAttachment in message.Attachments)
            {
                // Если вложение новое
                if (messageAttachment.Id == Guid.Empty) continue;

                // Single throws unless exactly one DTO attachment has this Id.
                var attachmentDTO = dto.Attachments.Single(x => x.Id == messageAttachment.Id);

                var sameAttachment = document.Attachments.FirstOrDefault(x => x.EqualsByHash(messageAttachment));
                // Null when no document attachment has the same hash.
                attachmentDTO.SameDocumentAttachment = sameAttachment?.ToViewDTO();
            }
        }
    }
}
