/*
 * Maps discussion messages, receivers and attachment lists between their domain and view forms
 * through the shared ViewDTOExtensions helpers. One variant also fills the view message's download
 * attachment queries after conversion, using the handler, document and profile the caller
 * supplies.
 */
using Demands.Application.View.DTO.Discussion;
using Demands.Core;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Application.View.DTO
{
    public static partial class ViewDTOExtensions
    {
        public static DiscussionMessageViewDTO ToViewDTO(this DiscussionMessage self)
        {
            return ToDTO<DiscussionMessage, DiscussionMessageViewDTO>(self);
        }

        public static DiscussionMessageReceiver FromViewDTO(this DiscussionMessageReceiverViewDTO self)
        {
            return FromDTO<DiscussionMessageReceiver, DiscussionMessageReceiverViewDTO>(self);
        }

        /// <summary>
        /// Conversion runs first, and the assignment then replaces any DownloadAttachmentQueries
        /// the converter set, so the queries always come from the supplied arguments.
        /// </summary>
        public static DiscussionMessageViewDTO ToViewDTOWithDownloadAttachmentQueries(this DiscussionMessage self, Application.View.QueryHandlers.Discussion.DownloadDiscussionAttachmentQueryViewHandler downloadDiscussionAttachmentQueryHandler, Document document, Profile profile)
        {
            var viewDTO = ToDTO<DiscussionMessage, DiscussionMessageViewDTO>(self);
            viewDTO.DownloadAttachmentQueries = self.GetDownloadAttachmentQueriesViewDTO(downloadDiscussionAttachmentQueryHandler, document, profile);
            return viewDTO;
        }

        /// <summary>
        /// Same source type as ToViewDTO but a different target, so a separate converter pair is
        /// looked up.
        /// </summary>
        public static DiscussionMessageAttachmentsViewDTO ToAttachmentsViewDTO(this DiscussionMessage self)
        {
            return ToDTO<DiscussionMessage, DiscussionMessageAttachmentsViewDTO>(self);
        }

        public static DiscussionMessage FromViewDTO(this DiscussionMessageViewDTO self)
        {
            return FromDTO<DiscussionMessage, DiscussionMessageViewDTO>(self);
        }
    }
}
