/*
 * Maps a new-discussion-message job onto the plain document-changed DTO, so the push reads as a
 * document change and has no link. Only the job-to-DTO direction is set up.
 */
using AutoMapper;
using Demands.Application.View.DTO.Push;
using Demands.Services.Jobs.Push;
using System.Runtime.InteropServices;

namespace Demands.Core.Converters.View.Push
{
    public class NewMessageInDiscussionMessage2ViewDTOConverter : PushMessageViewDTOConverter<NewMessageInDiscussionNotificationJob, DocumentChangedMessageViewDTO>
    {
        /// <summary>
        /// Returns true, marking this converter as job-to-DTO only.
        /// </summary>
        protected override bool OnlyConvertToDTO
        {
            get
            {
                return true;
            }
        }

        protected override void ConfigureToDTO(IMappingExpression<NewMessageInDiscussionNotificationJob, DocumentChangedMessageViewDTO> config)
        {
            base.ConfigureToDTO(config);

            // Type is set to the string name of the DocumentChanged enum member. The title and
            // profile history item are left unset.
            config.ForMember(x => x.DocumentId, x => x.MapFrom((m, _) => m.Document.Id))
                .ForMember(x => x.Type, x => x.MapFrom((m, _) => nameof(PushMessageType.DocumentChanged).ToString()))
                .ForMember(x => x.DocumentTitle, x => x.Ignore())
                .ForMember(x => x.ProfileHistoryItemId, x => x.Ignore())
                .ForMember(x => x.DocumentTypeId, x => x.MapFrom((m, _) => m.Document.Type.Id));
        }

        /// <summary>
        /// No URL is sent with this message.
        /// </summary>
        protected override string GetUrl(NewMessageInDiscussionNotificationJob job, DocumentChangedMessageViewDTO dto)
        {
            return null;
        }
    }

}
