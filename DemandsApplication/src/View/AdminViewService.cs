using Demands.Application.JobSchedulers;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.DocumentParts;
using Demands.Services.Exceptions;
using Demands.Services.Jobs;
using Demands.Services.Templates;
using Microsoft.Extensions.Logging;
using OrgStructure;

namespace Demands.Application.View
{
    /// <summary>
    /// The administrator's tools: checks of the notification channels and of the mail, the HTML of a
    /// print template, re-indexing a document, refreshing the org structure on its service, the
    /// scratches of one history item and unwrapping document links stored in a document's text.
    /// </summary>
    public class AdminViewService
    {
        private const string TestMessageSubject = "[Solo] Тестовое сообщение";
        private const string TestMessageBody = "Тестовое сообщение для проверки отправки сообщений на почту";

        private readonly IDocumentService documentService;
        private readonly IEmployeeService employeeService;
        private readonly IExternalNotificationServiceProvider notificationServices;
        private readonly IEmailService emailService;
        private readonly ITemplateRenderer templateRenderer;
        private readonly DocumentTokensChangedJobScheduler indexingScheduler;
        private readonly ScratchService scratchService;
        private readonly IPdfService pdfService;
        private readonly DocumentPartResolver partProvider;
        private readonly IAttachmentService attachmentService;
        private readonly IDocumentTextFormatter textFormatter;
        private readonly ILogger<AdminViewService> logger;

        public AdminViewService(
            IDocumentService documentService,
            IEmployeeService employeeService,
            IExternalNotificationServiceProvider notificationServices,
            IEmailService emailService,
            ITemplateRenderer templateRenderer,
            DocumentTokensChangedJobScheduler indexingScheduler,
            ScratchService scratchService,
            IPdfService pdfService,
            DocumentPartResolver partProvider,
            IAttachmentService attachmentService,
            IDocumentTextFormatter textFormatter,
            ILogger<AdminViewService> logger)
        {
            this.documentService = documentService;
            this.employeeService = employeeService;
            this.notificationServices = notificationServices;
            this.emailService = emailService;
            this.templateRenderer = templateRenderer;
            this.indexingScheduler = indexingScheduler;
            this.scratchService = scratchService;
            this.pdfService = pdfService;
            this.partProvider = partProvider;
            this.attachmentService = attachmentService;
            this.textFormatter = textFormatter;
            this.logger = logger;
        }

        /// <summary>The server's time zone and its current local time, e.g. "Europe/Moscow (UTC+03:00) ...; 2024-03-05 10:15:00 +03:00".</summary>
        public string GetTimeZone()
        {
            var zone = TimeZoneInfo.Local;
            return $"{zone.Id} ({zone.DisplayName}); {DateTimeOffset.Now:yyyy-MM-dd HH:mm:ss zzz}";
        }

        /// <summary>
        /// Sends the employee a test message through every notification channel the configuration
        /// enables; each channel is tried even when another fails.
        /// </summary>
        public async Task CheckNotificationsAsync(Guid employeeId)
        {
            if (!employeeService.TryGetEmployee(employeeId, out var employee))
                throw new NotFoundException("Сотрудник не найден");

            var channels = notificationServices.GetAll().ToList();
            if (channels.Count == 0)
                throw new ValidationException("Не включён ни один канал уведомлений");

            logger.LogInformation("Sending test notifications to {EmployeeId} through {Channels}",
                employeeId, string.Join(", ", channels.Select(x => x.Name)));
            await Task.WhenAll(channels.Select(x => x.SendTestMessageAsync(employee)));
        }

        /// <summary>Sends a plain-text test letter to the address.</summary>
        public async Task CheckEmailAsync(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                throw new ValidationException("Не указан адрес почты");

            logger.LogInformation("Sending a test e-mail to {Email}", email);
            await emailService.SendMailAsync(email.Trim(), TestMessageSubject, TestMessageBody);
        }

        /// <summary>The named print template rendered to HTML with the document as its model.</summary>
        public async Task<string> DownloadHtmlAsync(Guid documentId, string template)
        {
            if (string.IsNullOrWhiteSpace(template))
                throw new ValidationException("Не указан шаблон");

            var document = await GetDocument(documentId);
            return await templateRenderer.GetHTML(document, template);
        }

        /// <summary>Indexes the document again in search and in the relation graphs, and waits for it.</summary>
        public async Task UpdateSearchIndexAsync(Guid id)
        {
            await GetDocument(id);
            await indexingScheduler.ExecuteDocumentTokensChanged(new[] { id });
        }

        /// <summary>
        /// Asks the org-structure service to rebuild its organisation; the caller then reloads it
        /// here (<see cref="OrgStructureApi.Refresh"/>).
        /// </summary>
        public async Task RefreshServerOrgStructure()
        {
            logger.LogInformation("Refreshing the organisation on the org-structure service");
            await OrgStructureApi.RefreshServer();
        }

        /// <summary>
        /// One PDF of the document and its attachments with the scratches of the history item's
        /// command drawn over them: the list signed with an approval or rejection, sent for
        /// coordination, or saved from the tablet. Parts without scratches are left out.
        /// </summary>
        public async Task<AttachmentFile> ShowScratchAsync(Guid documentId, Guid historyItemId, CancellationToken ct)
        {
            var document = await GetDocument(documentId);
            var historyItem = document.History.FirstOrDefault(x => x.Id == historyItemId)
                ?? throw new NotFoundException("Запись истории документа не найдена");

            var scratchList = historyItem.Command switch
            {
                AcceptDocumentCommand x => x.ScratchList,
                RejectDocumentCommand x => x.ScratchList,
                SendToCoordinationDocumentCommand x => x.ScratchList,
                SetScratchListDocumentCommand x => document.Scratches.FirstOrDefault(s => s.Id == x.ListId),
                _ => null
            } ?? throw new NotFoundException("В записи истории нет замарок");

            var files = new List<Task<Stream>>();
            var documentScratches = scratchList.GetDocumentScratches();
            if (documentScratches.Any())
            {
                var template = partProvider.ResolveDocumentTemplate(document);
                files.Add(scratchService.OverlayScratches(templateRenderer.GetPDF(template, ct), documentScratches, ct));
            }

            // The list may be older than the document: attachments replaced since are looked up in
            // the kept earlier states too.
            var supportedExtensions = scratchService.GetSupportedAttachmentExtensions();
            var attachments = document.GetAllAttachments(true)
                .Concat(document.DiffSnapshots.SelectMany(x => x.GetAllAttachments(true)))
                .Where(x => supportedExtensions.Contains(x.FileExtension))
                .DistinctBy(x => x.Id);
            foreach (var attachment in attachments)
            {
                var attachmentScratches = scratchList.GetAttachmentScratches(attachment.Id);
                if (!attachmentScratches.Any())
                    continue;

                var pdf = attachmentService.Download(attachment, builder => builder.Inline(), ct)
                    .ContinueWith(x => x.Result.FileStream, ct);
                files.Add(scratchService.OverlayScratches(pdf, attachmentScratches, ct));
            }

            var streams = await Task.WhenAll(files);
            var result = new MemoryStream();
            await pdfService.ConcatenatePdfFiles(streams, result, ct);
            result.Seek(0, SeekOrigin.Begin);

            return new AttachmentFile
            {
                FileName = "Scratch.pdf",
                FileStream = result,
            };
        }

        /// <summary>
        /// Rewrites the stored text of the document with the document links it holds unwrapped to
        /// bare numbers, which the views link again when they show it; the document is re-indexed.
        /// </summary>
        public async Task RegenerateTextAsync(Guid documentId)
        {
            await GetDocument(documentId);
            await documentService.ExecuteTransaction(documentId, async () =>
            {
                // Read again inside the transaction, past the cache, so the stored text is rewritten.
                var document = await documentService.GetBypassCache(documentId);
                var text = textFormatter.RemoveLinkedDocuments(document.Text);
                if (text == document.Text)
                    return document;

                logger.LogInformation("Regenerating the text of the document {DocumentId}", documentId);
                document.Text = text;
                DocumentStorage.Update(document);
                PendingJobs.AddDocumentTokensChangedJob(document);
                return document;
            });
        }

        private async Task<Document> GetDocument(Guid documentId)
            => await documentService.Get(documentId) ?? throw new DocumentNotFoundException();
    }
}
