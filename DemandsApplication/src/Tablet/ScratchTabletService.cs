/*
 * Serves document PDFs, attachments and scratch files to the tablet, with or without published
 * scratches overlaid. Each document download loads the document, treats a missing or deleted one
 * as not found, and checks the user's access. It then resolves the document's template and renders
 * it to PDF, or hands the attachment to the attachment service.
 * DownloadDocumentWithSignatureRegions builds on DownloadDocument, so its PDF carries the overlaid
 * scratches. Scratch files are read and written as whole byte arrays, and only names with the
 * ".scratch" extension are accepted.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Extensions;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.DocumentParts;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Templates;
using Demands.Tablet.DTO;

namespace Demands.Application.Tablet
{
    public class ScratchTabletService : TabletService
    {
        private readonly ScratchService _scratchService;
        private readonly IDocumentService _documentService;
        private readonly ISignatureRegionDetectorTabletService _signatureRegionDetector;
        private readonly IAttachmentService _attachmentService;
        private readonly IDocumentTemplateService _documentTemplateService;
        private readonly DocumentPartResolver _partProvider;

        public ScratchTabletService(ScratchService scratchService, IDocumentService documentService,
            ISignatureRegionDetectorTabletService signatureRegionDetector, IAttachmentService attachmentService,
            IDocumentTemplateService documentTemplateService, DocumentPartResolver partProvider)
        {
            this._scratchService = scratchService;
            this._documentService = documentService;
            this._signatureRegionDetector = signatureRegionDetector;
            this._attachmentService = attachmentService;
            this._documentTemplateService = documentTemplateService;
            this._partProvider = partProvider;
        }

        public List<string> GetSupportedAttachmentExtensions()
        {
            return this._scratchService.GetSupportedAttachmentExtensions();
        }

        /// <summary>
        /// Renders the document's own PDF with no scratches applied, named after the document
        /// number.
        /// </summary>
        public async Task<AttachmentFile> DownloadDocumentScratchless(System.Guid documentId, CancellationToken ct)
        {
            var document = await this._documentService.Get(documentId);
            // A deleted document gives the same KeyNotFoundException as a missing one, so callers
            // cannot tell the two apart.
            if (document == null || document.State == DocumentState.Deleted)
                throw new KeyNotFoundException();

            // The return value is not used; the call runs before any template or PDF work is
            // started.
            document.GetProfileAndEnsureAccess(this.User);
            var documentTemplate = this._partProvider.ResolveDocumentTemplate(document);
            // This flag is set on the resolved template before rendering, so the approvement list
            // is part of every PDF these methods produce.
            documentTemplate.AddOutgoingCorrespondenceApprovementList = true;
            var pdfStream = await this._documentTemplateService.GetPdfAsync(documentTemplate, ct);
            return new AttachmentFile($"{document.Number}.pdf", pdfStream);
        }

        public async Task<AttachmentFile> DownloadDocument(System.Guid documentId, CancellationToken ct)
        {
            var document = await this._documentService.Get(documentId);
            if (document == null || document.State == DocumentState.Deleted)
                throw new KeyNotFoundException();

            document.GetProfileAndEnsureAccess(this.User);
            var documentTemplate = this._partProvider.ResolveDocumentTemplate(document);
            documentTemplate.AddOutgoingCorrespondenceApprovementList = true;
            // The rendering task is started but not awaited here. It is passed unawaited to
            // OverlayScratches, or awaited directly when there is nothing to overlay.
            var pdfDocumentFileTask = this._documentTemplateService.GetPdfAsync(documentTemplate, ct);
            var scratches = document.GetDocumentPublishedScratches();
            // When the document has no published scratches, the plain rendered PDF is returned
            // unchanged.
            var documentFileStream = scratches.Any() ? await this._scratchService.OverlayScratches(pdfDocumentFileTask, scratches, ct) : await pdfDocumentFileTask;
            return new AttachmentFile($"{document.Number}.pdf", documentFileStream);
        }

        /// <summary>
        /// Returns the scratched PDF as a byte array, together with the signature regions detected
        /// in that same PDF stream.
        /// </summary>
        public async Task<DocumentFileTabletDTO> DownloadDocumentWithSignatureRegions(System.Guid documentId,
            CancellationToken ct)
        {
            var pdfFile = await this.DownloadDocument(documentId, ct);
            var signatureRegions = this._signatureRegionDetector.GetFromPDF(pdfFile.FileStream);
            return new DocumentFileTabletDTO
            {
                Value = pdfFile.FileStream.ReadFully(),
                SignatureRegions = signatureRegions.ToArray()
            };
        }

        /// <summary>
        /// Same lookup and checks as DownloadAttachment, but the attachment is downloaded inline
        /// without the Scratch option.
        /// </summary>
        public async Task<AttachmentFile> DownloadAttachmentScratchless(System.Guid documentId,
            System.Guid attachmentId, CancellationToken ct)
        {
            var document = await this._documentService.Get(documentId);
            if (document == null || document.State == DocumentState.Deleted)
                throw new KeyNotFoundException();

            document.GetProfileAndEnsureAccess(this.User);

            // The attachment is looked up only within this document. An id that belongs to another
            // document fails here, just like an unknown one.
            var attachment = document.GetAttachment(attachmentId);
            if (attachment == null)
                throw new KeyNotFoundException();

            return await this._attachmentService.Download(attachment, options => options.Inline(), ct);
        }

        public async Task<AttachmentFile> DownloadAttachment(System.Guid documentId, System.Guid attachmentId,
            CancellationToken ct)
        {
            var document = await this._documentService.Get(documentId);
            if (document == null || document.State == DocumentState.Deleted)
                throw new KeyNotFoundException();

            document.GetProfileAndEnsureAccess(this.User);

            var attachment = document.GetAttachment(attachmentId);
            if (attachment == null)
                throw new KeyNotFoundException();
            
            // The Scratch option gets the document, so the attachment service can apply that
            // document's scratches to the inline download.
            return await this._attachmentService.Download(attachment, options => options.Inline().Scratch(document, null), ct);
        }
        
        /// <summary>
        /// Returns null when the file does not exist, but throws ValidationException when it exists
        /// with any other extension.
        /// </summary>
        public async Task<StorageFileTabletDTO> DownloadScratch(System.Guid fileId, CancellationToken ct)
        {
            var file = await this._attachmentService.Download(fileId, ct);

            if (file == null)
                return null;

            // Path.GetExtension keeps the dot, and the comparison is case-sensitive, so
            // "a.scratch" passes while "a.SCRATCH" and a name with no extension are rejected.
            if (Path.GetExtension(file.FileName) != ".scratch")
                throw new ValidationException();
            
            // Disposing at the end of the method closes the file stream once its bytes have been
            // read into FileBody.
            await using var fileStream = file.FileStream;

            return new StorageFileTabletDTO
            {
                Id = file.Id,
                FileName = file.FileName,
                FileBody = await file.FileStream.ReadFullyAsync(ct)
            };
        }

        /// <summary>
        /// Uses the same extension rule as DownloadScratch. The DTO's Id is passed on with the
        /// file, so the upload is keyed by the id the client supplies.
        /// </summary>
        public async Task UploadScratch(StorageFileTabletDTO dto, CancellationToken ct)
        {
            if (Path.GetExtension(dto.FileName) != ".scratch")
                throw new ValidationException();

            // The memory stream wraps the whole FileBody array, and a null body makes the
            // MemoryStream constructor throw. It is disposed only after Upload has completed.
            using var stream = new MemoryStream(dto.FileBody);

            var file = new AttachmentFile(dto.Id, dto.FileName, stream);

            await this._attachmentService.Upload(file, ct);
        }
    }
}
