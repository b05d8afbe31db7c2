/*
 * Maps a mark-as-read discussion job onto the general document-changed push DTO, in one direction
 * only. A client therefore receives a document-changed message with the document and type ids, and
 * no link, rather than the read-message list that the sibling converter produces.
 */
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
    public class MarkDiscussionMessagesAsReadMessage2ViewDTOConverter : PushMessageViewDTOConverter<MarkDiscussionMessagesAsReadNotificationJob, DocumentChangedMessageViewDTO>
    {
        protected override bool OnlyConvertToDTO
        {
            get { return true; }
        }

        protected override void ConfigureToDTO(IMappingExpression<MarkDiscussionMessagesAsReadNotificationJob, DocumentChangedMessageViewDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.DocumentId, e => e.MapFrom((m, _) => m.Document.Id));

            // The value is the constant "DocumentChanged" whatever the job holds, so clients treat
            // this push like any other document change.
            config.ForMember(x => x.Type, e => e.MapFrom((m, _) => "DocumentChanged"));

            // Title and history item id are left unmapped here, so they keep their default values
            // in the DTO.
            config.ForMember(x => x.DocumentTitle, e => e.Ignore());

            config.ForMember(x => x.ProfileHistoryItemId, e => e.Ignore());

            config.ForMember(x => x.DocumentTypeId, e => e.MapFrom((m, _) => m.Document.Type.Id));
        }

        protected override string GetUrl(MarkDiscussionMessagesAsReadNotificationJob job, DocumentChangedMessageViewDTO dto)
        {
            // With a null URL, the message carries no link for the client to open.
            return null;
        }
    }
}
