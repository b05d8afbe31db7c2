/*
 * Reuses the document-changed push mapping for multicast announcement jobs and adds the document's
 * text to the resulting DTO.
 */
using AutoMapper;
using Demands.Application.View.DTO.Push;
using Demands.Services.Jobs.Push;

namespace Demands.Core.Converters.View.Push
{
    public class MulticastAnnouncementMessageViewDTOConverter : DocumentChangedMessageViewDTOConverter<MulticastAnnouncementNotificationJob, MulticastAnnouncementMessageViewDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<MulticastAnnouncementNotificationJob, MulticastAnnouncementMessageViewDTO> config)
        {
            base.ConfigureToDTO(config);

            // Reads Document.Text directly, so the job must carry a document.
            config.ForMember(x => x.DocumentText, x => x.MapFrom((m, _) => m.Document.Text));
        }
    }

}
