/*
 * Maps a mark-as-read discussion job to a push DTO carrying the document id and the ids of the
 * messages that were read. It adds these two fields to the base mapping and produces no URL.
 */
using System.Linq;
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Push;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Discussion;
using Demands.Core.Converters;
using Demands.Core.Configuration;
using Demands.Core.Converters.View;
using Demands.Core.Model.Registries;
using Demands.Services.Jobs.Push;

namespace Demands.Core.Converters.View.Push
{
    public class MarkDiscussionMessagesAsReadMessageViewDTOConverter : PushMessageViewDTOConverter<MarkDiscussionMessagesAsReadNotificationJob, MarkDiscussionMessagesAsReadMessageViewDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<MarkDiscussionMessagesAsReadNotificationJob, MarkDiscussionMessagesAsReadMessageViewDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.DocumentId, e => e.MapFrom((m, _) => m.Document.Id));
            // Each read message is projected to its id, and ToList fills the DTO with a concrete
            // list rather than a deferred query over the job. For example, three read messages
            // give a three-element id list in the same order.
            config.ForMember(x => x.ReadMessagesIds, e => e.MapFrom((m, _) => m.ReadMessages.Select(rm => rm.Id).ToList()));
        }

        protected override string GetUrl(MarkDiscussionMessagesAsReadNotificationJob job, MarkDiscussionMessagesAsReadMessageViewDTO dto)
        {
            return null;
        }
    }
}
