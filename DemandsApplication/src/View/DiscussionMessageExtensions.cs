/*
 * Turns each attachment of a discussion message into a download query view DTO. The handler builds
 * a draft for the given document and profile, and the message Id is then set on it. The result
 * keeps the attachment order.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Application.View.DTO.Queries.Discussion;
using Demands.Application.View.QueryHandlers.Discussion;
using Demands.Services;

namespace Demands.Application.View;

public static class DiscussionMessageExtensions
{
	public static List<DownloadDiscussionAttachmentQueryViewDTO> GetDownloadAttachmentQueriesViewDTO(this DiscussionMessage message, 
		DownloadDiscussionAttachmentQueryViewHandler downloadDiscussionAttachmentQueryHandler, Document document, Profile profile)
	{
		return message.Attachments.Select(x =>
		{
			var dto = downloadDiscussionAttachmentQueryHandler.GetDraft(document, profile, x);
			dto.DiscussionMessageId = message.Id;
			return dto;
		}).ToList();
	}
}
