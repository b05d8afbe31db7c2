/*
 * Builds one PDF that overlays scratch marks on a document's rendered template and on each of its
 * supported attachments, for a profile picked by the caller. GetScratchList chooses which scratch
 * list applies. An empowerment slot holding the user's appointment wins. Otherwise it takes the
 * first signed approval's signature list, but only if the user has an EditDocumentCommand blank
 * for the document. ShowScratchViewer, OpenScratchViewer and GetFullScratch all rely on that
 * choice, so a change to it changes every entry point together.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.DocumentParts;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;
using Demands.Services.Templates;
using System.Linq;
using System.Threading;

namespace Demands.Application.Mobile.Services
{
    public class ScratchMobileService : BaseService
    {
        private IDocumentService documentService;
        private Demands.Services.ScratchService scratchService;
        private IPdfService pdfService;
        private ITemplateRenderer templateRenderer;
        private DocumentPartResolver partProvider;
        private IAttachmentService attachmentService;

        public ScratchMobileService(
            IDocumentService documentService,
            ScratchService scratchService,
            IPdfService pdfService,
            ITemplateRenderer templateRenderer,
            DocumentPartResolver partProvider,
            IAttachmentService attachmentService
        )
        {
            this.documentService = documentService;
            this.scratchService = scratchService;
            this.pdfService = pdfService;
            this.templateRenderer = templateRenderer;
            this.partProvider = partProvider;
            this.attachmentService = attachmentService;
        }

        public async Task<Core.Model.AttachmentFile> GetFullScratch(Guid documentId, Guid profileId, CancellationToken ct)
        {
            // Yields null when profileId is not among the user's aggregated profiles, and that
            // null is passed on unchanged.
            var profile = Profiles
                .AggregatedFor(User)
                .SelectMany(x => x.Profiles)
                .FirstOrDefault(x => x.Id == profileId);
            // Applied before the scratch list is chosen, so the later User.Profile lookups run
            // under the chosen operation profile.
            User.SetOperationProfile(profile);

            var document = await documentService.Get(documentId);
            // Drafts are reported exactly like missing documents.
            if (document == null || document.State == DocumentState.Draft)
                throw new KeyNotFoundException();

            var scratchList = GetScratchList(document);
            // A null list means the user has no route to any scratches, neither by empowerment nor
            // by edit rights.
            if (scratchList == null)
                throw new ValidationException("Нет доступа");

            var supportedExtensions = scratchService.GetSupportedAttachmentExtensions();
            // Attachments whose extension the scratch service cannot overlay are left out of the
            // result entirely.
            var attachments = document
                .GetAllAttachments(true)
                .Where(x => supportedExtensions.Contains(x.FileExtension))
                .ToList();

            // List order is document first, then attachments in their listed order. The streams
            // are handed to the concatenation in that order.
            var getScratchFileTasks = new List<Task<Stream>>();

            // Получаем файлы с замарками
            var documentScratches = scratchList.GetDocumentScratches();
            if (documentScratches.Any())
            {
                getScratchFileTasks.Add(GetScratchedDocumentFile(document, documentScratches, ct));
            }

            foreach (var attachment in attachments)
            {
                var attachmentScratches = scratchList.GetAttachmentScratches(attachment.Id);
                if (attachmentScratches.Any())
                {
                    getScratchFileTasks.Add(GetScratchedAttachmentFile(attachment, attachmentScratches, ct));
                }
            }

            // The overlays run concurrently, and any failure is rethrown here. After this await,
            // reading Result below does not block.
            await Task.WhenAll(getScratchFileTasks);

            // Сшиваем файлы с замарками
            var files = getScratchFileTasks.Select(x => x.Result).ToArray();
            // Returned to the caller inside the AttachmentFile. If no file had scratches, an empty
            // array is concatenated into it.
            var fullScratchFile = new MemoryStream();
            await pdfService.ConcatenatePdfFiles(files, fullScratchFile, ct);

            return new Core.Model.AttachmentFile
            {
                FileName = "Scratch.pdf",
                FileStream = fullScratchFile,
            };
        }

        /// <summary> Отображать ли кнопку для просмотра замарок </summary>
        public bool ShowScratchViewer(Document document)
        {
            return GetScratchList(document) != null;
        }

        /// <summary> Может ли пользователь оставлять замарки в документе </summary>
        public bool OpenScratchViewer(Document document)
        {
            // Editing is never allowed where no scratch list is reachable at all.
            if (!ShowScratchViewer(document))
                return false;

            // Приоритет у подписей доверенности
            var slot = document.Empowerment.FirstOrDefault(x => x.HasMember(User.Profile.Appointment));
            // An empowerment member may add scratches only until their slot is signed.
            // Approval-based access stays open.
            if (slot != null)
                return !slot.IsSigned();

            return true;
        }

        private ScratchList GetScratchList(Document document)
        {
            // Приоритет у подписей доверенности
            var slot = document.Empowerment.FirstOrDefault(x => x.HasMember(User.Profile.Appointment));
            if (slot != null)
                return slot.ScratchList;

            // Only the first signed approval is considered, even when several exist.
            var approval = document.Approvement.FirstOrDefault(x => x.ApprovementState == ApprovementState.Signed);
            return approval?.Signature?.ScratchList != null
                && documentService.GetAllCommandsBlanksFor(document, User.Profile).OfType<EditDocumentCommand>().Any()
                ? approval.Signature.ScratchList : null;
        }

        /// <summary> Получить приложение с наложенными замарками </summary>
        private async Task<Stream> GetScratchedAttachmentFile(
            Core.Model.Attachment attachment,
            IEnumerable<Core.Model.Scratch> scratches,
            CancellationToken ct
        )
        {
            // The download is not awaited here. Its stream is handed to OverlayScratches as a
            // task, and a failed download surfaces when Result is read in the continuation.
            var pdf = attachmentService.Download(attachment, builder => builder.Inline(), ct).ContinueWith(x => x.Result.FileStream, ct);
            return await scratchService.OverlayScratches(pdf, scratches, ct);
        }

        /// <summary> Получить документ с наложенными замарками </summary>
        private async Task<Stream> GetScratchedDocumentFile(
            Document document,
            IEnumerable<Core.Model.Scratch> scratches,
            CancellationToken ct
        )
        {
            var template = partProvider.ResolveDocumentTemplate(document);

            // The document itself has no stored file, so its resolved template is rendered to PDF
            // before the overlay.
            var pdf = templateRenderer.GetPDF(template, ct);
            return await scratchService.OverlayScratches(pdf, scratches, ct);
        }
    }
}
