/*
 * Command input for posting a discussion message on a document, with a client-chosen message id,
 * text, receivers, attachments and a quoted message.
 */
using System;
using System.Collections.Generic;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Application.View.DTO.Discussion;

namespace Demands.Application.View.DTO.Command.Discussion
{
	public class SendDiscussionMessageCommandViewDTO : CommandViewDTO
	{
		public Guid MessageId { get; set; }

		public string Text { get; set; }

		public Guid DocumentId { get; set; }

		/// <summary>
		/// Receivers and Attachments have no initializer, so they stay null unless the request sets
		/// them.
		/// </summary>
		public List<DiscussionMessageReceiverViewDTO> Receivers { get; set; }

		public List<AttachmentViewDTO> Attachments { get; set; }

		public DiscussionMessageViewDTO Quote { get; set; }
	}
}
