/*
 * Serves attachment uploads and downloads for mobile clients on top of the attachment and document
 * services. Upload and Download mostly pass straight through. DownloadInline finds the attachment
 * on the document or its diff snapshots. It then decides whether the file can be sent as stored or
 * must be rendered inline with the document's published scratches and a per-user watermark built
 * from WatermarkConfiguration.
 */
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Model.Extensions;
using Demands.Services.Attachments;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Templates;

namespace Demands.Application.Mobile.Services
{
   public class AttachmentMobileService : BaseService
   {
      private readonly Demands.Services.Attachments.IAttachmentService attachmentService;
      private readonly Demands.Services.IDocumentService documentApi;
      private readonly WatermarkConfiguration configuration;

      public AttachmentMobileService(Demands.Services.Attachments.IAttachmentService attachmentService, Demands.Services.IDocumentService documentApi, WatermarkConfiguration config)
      {
         this.attachmentService = attachmentService;
         this.documentApi = documentApi;
         configuration = config;
      }

      /// <summary>
      /// Returns only the Id of the uploaded attachment record.
      /// </summary>
      public async Task<Guid> Upload(string fileName, Stream fileStream, CancellationToken ct)
      {
         return (await attachmentService.Upload(fileName, fileStream, ct)).Id;
      }

      public async Task<AttachmentFile> Download(Guid attachmentId, CancellationToken ct)
      {
         var attachment = await attachmentService.Download(attachmentId, ct);

         // A missing attachment surfaces as EntityNotFoundException rather than a null result.
         if (attachment == null)
            throw new EntityNotFoundException();

         return attachment;
      }

      public async Task<AttachmentFile> DownloadInline(Guid documentId, Guid attachmentId, string extension, CancellationToken ct)
      {
         var document = await documentApi.Get(documentId);

         // A missing document raises KeyNotFoundException, a different type from Download's
         // not-found error.
         if (document is null)
            throw new KeyNotFoundException();

         var attachment = GetAttachment(document, attachmentId);

         // An Id not found on the document still gets a download through a placeholder named from
         // the extension: extension ".pdf" gives "unnamed.pdf".
         if (attachment is null)
         {
            attachment = new Attachment { Id = attachmentId, FileName = $"unnamed{extension}" };
         }

         var scratches = document.GetAttachmentPublishedScratches(attachment.Id);
         // The watermark text depends on the current User, so the same document can render
         // differently per caller; null means no watermark.
         var watermark = document.GetWatermarkText(User, configuration);

         // Only an image with no published scratches and no watermark is returned unchanged by Id;
         // every other case goes through the rendering options below.
         if (scratches.IsEmpty() && attachment.IsImage() && watermark == null)
         {
            return await attachmentService.Download(attachment.Id, ct);
         }

         return await attachmentService.Download(attachment, options =>
         {
            var builder = options.Inline().Scratch(document);

            // Scratches from the document are always passed on this path; the watermark is added
            // only when text exists.
            if (watermark != null) builder.Watermark(watermark);
         }, ct);
      }

      /// <summary>
      /// Searches attachments from every diff snapshot and from the current document. Union drops
      /// duplicates by Attachment equality, and the first attachment with a matching Id is
      /// returned, or null when none matches.
      /// </summary>
      private Attachment GetAttachment(Document document, Guid attachmentId)
      {
         return document.DiffSnapshots
            .SelectMany(x => x.GetAllAttachments())
            .Union(document.GetAllAttachments())
            .FirstOrDefault(x => x.Id == attachmentId);
      }
   }
}
