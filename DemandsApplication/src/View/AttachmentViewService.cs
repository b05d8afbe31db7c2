/*
 * Exposes attachment upload and download to the view layer on top of IAttachmentService, with
 * IDocumentService used to load the owning document. Inline and diff downloads look attachments up
 * in the document and in all of its diff snapshots. An inline download either returns the stored
 * file as is, or has the attachment service render it with the document's scratches and a
 * watermark built from the current User and WatermarkConfiguration. A diff download resolves two
 * attachments the same way and leaves the comparison to the attachment service.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Demands.Common;
using Demands.Core.Model.Extensions;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.Extensions;
using Demands.Services.Templates;
using Demands.Services.Exceptions;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.Application.Public.View;

namespace Demands.Application.View
{
	public class AttachmentViewService : BaseService, IAttachmentViewService
	{
		private readonly IAttachmentService _attachmentService;
		private readonly IDocumentService _documentApi;
		private readonly WatermarkConfiguration _config;

		public AttachmentViewService(
			IAttachmentService attachmentService,
			IDocumentService documentApi,
			WatermarkConfiguration config)
		{
			_attachmentService = attachmentService;
			_documentApi = documentApi;
			_config = config;
		}
		/// <returns>AttachmentId</returns>
		public async Task<Guid> Upload(String fileName, Stream fileStream, CancellationToken ct)
		{
			// The uploaded attachment is disposed by await using when the method returns, so only
			// its Id leaves this method.
			await using var attachment = await _attachmentService.Upload(fileName, fileStream, ct);
			return attachment.Id;
		}

		public async Task<AttachmentFile> Download(Guid attachmentId, CancellationToken ct)
		{
			var attachment = await _attachmentService.Download(attachmentId, ct);
			// A missing attachment surfaces as EntityNotFoundException rather than a null result.
			if (attachment == null) throw new EntityNotFoundException();

			return attachment;
		}

		public async Task<AttachmentFile> DownloadInline(Guid documentId, Guid attachmentId, string extension, CancellationToken ct)
		{
			var document = await _documentApi.Get(documentId);
			if (document == null) throw new KeyNotFoundException();

			// An id not found in the document still downloads, using a placeholder Attachment; for
			// example, extension ".pdf" gives the file name unnamed.pdf.
			var attachment = GetAttachment(document, attachmentId) ?? new Attachment { Id = attachmentId, FileName = $"unnamed{extension}" };
			var scratches = document.GetAttachmentPublishedScratches(attachment.Id);
			var watermark = document.GetWatermarkText(User, _config);

			// Shortcut for an image with no published scratches and no watermark: it is returned
			// untouched. A non-image always goes through the option builder below.
			if (scratches.IsEmpty() && attachment.IsImage() && watermark is null)
				return await _attachmentService.Download(attachment.Id, ct);

			// Callback handed to the attachment service to configure the download: inline
			// disposition, the document's scratches, and the watermark only when one applies.
			void DrawWatermark(AttachmentDownloadOptionsBuilder options)
			{
				options
					.Inline()
					.Scratch(document);

				if (watermark is not null)
				{
					options.Watermark(watermark);
				}
			}

			return await _attachmentService.Download(attachment, DrawWatermark, ct);
		}

		public async Task<AttachmentFile> DownloadDiff(Guid documentId, Guid originalAttachmentId, Guid changedAttachmentId, CancellationToken ct = default)
		{
			var document = await _documentApi.Get(documentId);
			if (document == null) throw new KeyNotFoundException();

			// Either lookup yields null if its id is absent from the document, and that null is
			// passed on to DownloadDiff unchanged.
			var originalAttachment = GetAttachment(document, originalAttachmentId);
			var changedAttachment = GetAttachment(document, changedAttachmentId);

			var attachment = await _attachmentService.DownloadDiff(document, originalAttachment, changedAttachment, ct);
			if (attachment == null) throw new EntityNotFoundException();

			return attachment;
		}

		private Attachment GetAttachment(Document document, Guid attachmentId)
		{
			// Searches the attachments of every diff snapshot plus the document's current ones.
			// Union drops duplicates by the element type's equality, and the first Id match is
			// returned, or null.
			var attachment = document.DiffSnapshots.SelectMany(x => x.GetAllAttachments())
				.Union(document.GetAllAttachments())
				.FirstOrDefault(x => x.Id == attachmentId);
			return attachment;
		}
	}
}
