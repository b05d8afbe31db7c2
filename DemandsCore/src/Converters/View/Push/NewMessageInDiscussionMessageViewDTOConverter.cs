/*
 * Maps a new-discussion-message job to its own DTO, adding the document id and the optional
 * profile history item id. It also builds the discussion link from the configured URL format.
 */
using AutoMapper;
using Demands.Application.View.DTO.Push;
using Demands.Services.Jobs.Push;
using System.Runtime.InteropServices;

namespace Demands.Core.Converters.View.Push
{
    public class NewMessageInDiscussionMessageViewDTOConverter : PushMessageViewDTOConverter<NewMessageInDiscussionNotificationJob, NewMessageInDiscussionMessageViewDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<NewMessageInDiscussionNotificationJob, NewMessageInDiscussionMessageViewDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.DocumentId, x => x.MapFrom((m, _) => m.Document.Id))
                .ForMember(x => x.ProfileHistoryItemId, x => x.MapFrom((m, _) => m.ProfileHistoryItem?.Id));
        }

        protected override string GetUrl(NewMessageInDiscussionNotificationJob job, NewMessageInDiscussionMessageViewDTO dto)
        {
            // The three ids are written as 32 hex digits without hyphens ("N" format). A missing
            // history item is written as the literal text "null".
            return DemandsConfig.DiscussionUrlFormat.FormatWith(
                    job.ReceiverProfile.Id.ToString("N"),
                    job.ProfileHistoryItem == null ? "null" : job.ProfileHistoryItem.Id.ToString("N"),
                    job.Document.Id.ToString("N"));
        }
    }

}
