/*
 * Serves single documents to the tablet: it fetches one as a DTO, runs tablet commands through
 * DocumentCommandTabletHandler after setting the user profile, and produces or accepts PDFs for
 * digital signing. The download path checks that the document exists and that the current profile
 * holds an accept-command blank requiring a digital signature. It then renders the document's
 * template to PDF, overlays the published scratches plus the chosen list's attachment scratches,
 * and uploads the result. FillTemplate is an empty virtual hook that subclasses can override to
 * change the template before rendering.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.DocumentParts;
using Demands.Services.Exceptions;
using Demands.Services.Templates;
using Demands.Tablet.DTO;
using Demands.Tablet.DTO.Command;
using Demands.Tablet.DTO.Document;

namespace Demands.Application.Tablet
{
    public class DocumentTabletService : TabletService
    {
        private IDocumentService documentService;
        private DocumentCommandTabletHandler commandHandler;
        private IDocumentTemplateService documentTemplateService;
        private DocumentPartResolver partProvider;
        private IAttachmentService attachmentService;
        private Services.ScratchService scratchService;

        public DocumentTabletService(IDocumentService documentService, DocumentCommandTabletHandler commandHandler, IDocumentTemplateService documentTemplateService, DocumentPartResolver partProvider, IAttachmentService attachmentService, Services.ScratchService scratchService)
        {
            this.documentService = documentService;
            this.commandHandler = commandHandler;
            this.documentTemplateService = documentTemplateService;
            this.partProvider = partProvider;
            this.attachmentService = attachmentService;
            this.scratchService = scratchService;
        }

        public async Task<DocumentTabletDTO> Get(Guid id)
        {
            var document = await documentService.Get(id);
            if (document == null)
            {
                throw new DocumentNotFoundException();
            }

            GetProfileAndSetUserProfile(document);

            return document.ToTabletDTO();
        }

        public async Task ExecuteCommand(DocumentCommandTabletDTO dto)
        {
            // The profile named in the request is set before the command is handled.
            SetUserProfile(dto.ProfileId);
            await commandHandler.Handle(dto);
        }

        public virtual async Task<AttachmentFile> DownloadForDigitalSigning(Guid documentId, Guid scratchListId, CancellationToken ct)
        {
            var document = await documentService.Get(documentId);
            if (document == null)
            {
                throw new DocumentNotFoundException();
            }

            // This must run before CanDownloadForDigitalSigning, which reads User.Profile.
            GetProfileAndSetUserProfile(document);

            if (!CanDownloadForDigitalSigning(document))
            {
                throw new ValidationException();
            }

            // The file is named after the document number, so number 42 gives 42.pdf.
            string fileName = $"{document.Number}.pdf";

            var template = partProvider.ResolveDocumentTemplate(document);
            FillTemplate(template);
            // The rendering task is not awaited here; OverlayScratches receives it together with
            // the scratches.
            var pdfTask = documentTemplateService.GetPdfAsync(template, ct);


            var scratches = document.GetDocumentPublishedScratches();
            // Single throws if scratchListId matches none of the document's scratch lists, or more
            // than one.
            var scratchList = document.Scratches.Single(x => x.Id == scratchListId);
            // Only the chosen list's scratches that target the attachment are added to the
            // published ones.
            scratches.AddRange(scratchList.Scratches.Where(x => x.Target == ScratchTarget.Attachment));
            
            var withSignatures = await scratchService.OverlayScratches(pdfTask, scratches, ct);
            var attachmentFile = await attachmentService.Upload(fileName, withSignatures, ct);

            // The uploaded file's stream is rewound so the caller reads it from the start.
            attachmentFile.FileStream.Seek(0, SeekOrigin.Begin);
            return attachmentFile;
        }

        public async Task UploadForDigitalSigning(StorageFileTabletDTO dto, CancellationToken ct)
        {
            // The comparison is ordinal and case-sensitive, so "a.pdf" passes while "a.PDF" is
            // rejected.
            if (Path.GetExtension(dto.FileName) != ".pdf")
            {
                throw new ValidationException();
            }

            // The stream wraps the request bytes and is disposed once Upload completes.
            using (var stream = new MemoryStream(dto.FileBody))
            {
                var file = new AttachmentFile(dto.Id, dto.FileName, stream);
                await attachmentService.Upload(file, ct);
            }
        }

        private bool CanDownloadForDigitalSigning(Core.Model.Documents.Document document)
        {
            // Both conditions must hold: some approvement entry requires a digital signature, and
            // the current profile has an AcceptDocumentCommand blank whose slot requires one.
            if (!document.Approvement.Any(x => x.DigitalSignatureRequired))
            {
                return false;
            }

            return documentService.GetCommandsBlanksFor<AcceptDocumentCommand>(document, User.Profile).Any(x => x.Slot.DigitalSignatureRequired);
        }

        protected virtual void FillTemplate(IDocumentTemplate template)
        {
        }
    }
}
