using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Mobile.DTO.Queries;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.DocumentParts;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Templates;

namespace Demands.Application.Mobile.QueryHandlers;

public class DownloadDocumentQueryMobileHandler : DownloadDocumentQueryMobileHandler<DownloadDocumentQueryMobileDTO>
{
    public DownloadDocumentQueryMobileHandler(
        IDocumentService documentService, 
        IUserService userService,
        IAttachmentVerifier attachmentVerifier, 
        IAttachmentService attachmentService, 
        ScratchService scratchService, 
        ITemplateRenderer templateRenderer, 
        DocumentPartResolver partProvider, 
        WatermarkConfiguration config,
        IWatermarkOverlayService watermarkOverlayService)
        : base(documentService, userService, attachmentVerifier, attachmentService, scratchService, templateRenderer, partProvider, config, watermarkOverlayService)
    {
    }
}

/// <summary>
/// Базовый обработчик мобильного запроса на скачивание документа
/// </summary>
public abstract class DownloadDocumentQueryMobileHandler<TDownloadDocumentRequest>
    : DocumentQueryMobileHandler<TDownloadDocumentRequest>
    where TDownloadDocumentRequest : DownloadDocumentQueryMobileDTO, new()
{
    /// <summary>
    /// Шаблонизатор
    /// </summary>
    protected readonly ITemplateRenderer TemplateRenderer;
    private readonly IAttachmentVerifier attachmentVerifier;
    private readonly ScratchService scratchService;
    private readonly DocumentPartResolver partProvider;
    private readonly WatermarkConfiguration config;
    private readonly IWatermarkOverlayService watermarkOverlayService;

    protected IDocumentTemplateService DocumentTemplateService =>
        Service<IDocumentTemplateService>.GetInstance();

    /// <summary>
    /// Конструктор базового обработчика мобильного запроса на скачивание документа
    /// </summary>
    /// <param name="documentService">Сервис работы с документами</param>
    /// <param name="userService">Сервис работы с пользователями</param>
    /// <param name="attachmentVerifier">Сервис заверения документа</param>
    /// <param name="attachmentService">Сервис работы с вложениями</param>
    /// <param name="scratchService">Сервис работы с пометками</param>
    /// <param name="templateRenderer">Шаблонизатор</param>
    /// <param name="partProvider">Поставщик поставки для формирования шаблона документа</param>
    /// <param name="config">Конфигурация водяных знаков на документах</param>
    /// <param name="watermarkOverlayService">Сервис работы с водяными знаками</param>
    protected DownloadDocumentQueryMobileHandler(
        IDocumentService documentService,
        IUserService userService,
        IAttachmentVerifier attachmentVerifier,
        IAttachmentService attachmentService,
        ScratchService scratchService,
        ITemplateRenderer templateRenderer,
        DocumentPartResolver partProvider,
        WatermarkConfiguration config,
        IWatermarkOverlayService watermarkOverlayService)
        : base(documentService, userService)
    {
        this.attachmentVerifier = attachmentVerifier;
        this.scratchService = scratchService;
        this.partProvider = partProvider;
        this.config = config;
        this.watermarkOverlayService = watermarkOverlayService;
        this.TemplateRenderer = templateRenderer;
    }

    /// <inheritdoc/>
    protected override bool CanExecute(Document document, Profile profile)
    {
        // Documents in Prepared or Voided state cannot be downloaded from mobile.
        return document.State is not (DocumentState.Prepared or DocumentState.Voided);
    }

    /// <inheritdoc/>
    protected override void FillDraft(TDownloadDocumentRequest draft, Document document, Profile profile)
    {
        // These flags tell the client which optional sections it may request; Validate checks the
        // request against the same methods, so the two cannot drift apart.
        draft.CanAddAcquaintance = CanAddAcquaintance(document, profile);
        draft.CanAddAttachments = CanAddAttachments(document, profile);
        draft.CanAddImplementation = CanAddImplementation(document, profile);
        draft.CanAddVerification = CanAddVerification(document, profile);
    }

    /// <inheritdoc/>
    protected override async Task<object> ExecuteAsync(TDownloadDocumentRequest query, Document document, CancellationToken ct)
    {
        var profile = document.GetProfileAndEnsureAccess(User);

        // Validation runs after the access check, so a user without access gets the access error
        // rather than a validation error.
        Validate(query, document, profile);

        // The file is always named after the document number with a ".pdf" extension, for example
        // number 123 gives "123.pdf".
        var fileName = $"{document.Number}.pdf";

        var input = await DownloadDocument(query, document, profile, ct);
        
        // The global watermark text is applied last, on top of markups and certification, and only
        // when it is not empty or whitespace. The configured text goes on the second line.
        if (!config.TextForAllDocuments.IsNullOrWhiteSpace())
        {
            var watermark = new WatermarkText { SecondLine = config.TextForAllDocuments };
            input = await watermarkOverlayService.OverlayWatermarkAsync(input, watermark, ct);
        }

        var output = new AttachmentFile(fileName, input);

        return output;
    }

    /// <summary>
    /// Возвращает поток с PDF документа
    /// </summary>
    /// <param name="query">Мобильный запрос на скачивание документа</param>
    /// <param name="document">Документ</param>
    /// <param name="profile">Профиль пользователя</param>
    /// <param name="ct">Токен отмены</param>
    protected virtual async Task<Stream> DownloadDocument(TDownloadDocumentRequest query, Document document, Profile profile, CancellationToken ct)
    {
        var template = await CreateTemplateAsync(document, query, profile, ct);
        // The PDF task is started before markups are loaded and is awaited only below, either
        // directly or inside OverlayScratches.
        var download = DocumentTemplateService.GetPdfAsync(template, ct);

        var scratches = Core.Model.Extensions.DocumentExtensions.GetDocumentPublishedScratches(document);

        // Markups are drawn before certification, so the certified PDF already includes them.
        var downloadScratched = scratches.Any()
            ? await scratchService.OverlayScratches(download, scratches, ct)
            : await download;

        var downloadWithVerification = query.AddVerification
            ? await attachmentVerifier.GetVerifiedPDF(document, downloadScratched)
            : downloadScratched;

        return downloadWithVerification;
    }

    /// <summary>
    /// Создает шаблон документа для формирования файла
    /// </summary>
    /// <param name="document">Документ</param>
    /// <param name="query">Мобильный запрос на скачивание документа</param>
    /// <param name="profile">Профиль пользователя</param>
    /// <param name="ct">Токен отмены</param>
    protected async Task<IDocumentTemplate> CreateTemplateAsync(Document document, TDownloadDocumentRequest query, Profile profile, CancellationToken ct)
    {
        var template = partProvider.ResolveDocumentTemplate(document);
        await FillTemplateAsync(template, query, profile, ct);

        // Only documents that carry a scan get a scan reference, and subclasses can turn it off
        // through ShouldDownloadScan. A missing scan leaves the id null.
        if (document is IHaveScannedDocument documentWithScan && ShouldDownloadScan(document, profile))
        {
            template.DocumentScanAttachmentId = documentWithScan.ScannedDocument?.Id;
        }

        return template;
    }

    /// <summary>
    /// Метод, определяющий нужно ли скачивать скан документа
    /// </summary>
    protected virtual bool ShouldDownloadScan(Document document, Profile profile)
    {
        return true;
    }

    /// <summary>
    /// Метод, проверяющий есть ли возможность добавить листы ознакомления в файл
    /// </summary>
    protected bool CanAddAcquaintance(Document document, Profile profile)
    {
        return document.Acquaintance.Any();
    }

    /// <summary>
    /// Метод, проверяющий есть ли возможность добавить вложения в файл
    /// </summary>
    protected bool CanAddAttachments(Document document, Profile profile)
    {
        // Attachments may be added only to Regular-classified documents that have at least one
        // printable attachment.
        return document.SecurityClassification == SecurityClassification.Regular && 
               GetPrintableAttachments(document).Any();
    }

    /// <summary>
    /// Метод, проверяющий есть ли возможность добавить файл с описанием исполнения в файл
    /// </summary>
    protected bool CanAddImplementation(Document document, Profile profile)
    {
        return document.Type.AllowImplementation && document.Implementation.Any();
    }

    /// <summary>
    /// Метод, проверяющий есть ли возможность заверить документ (прикрепить этот файл к основному файлу)
    /// </summary>
    protected bool CanAddVerification(Document document, Profile profile)
    {
        // The document type must allow certification before the per-document rules are checked.
        if (!document.Type.CanGetVerifiedDocument)
        {
            return false;
        }

        return CanAddVerificationInternal(document, profile);
    }

    /// <summary>
    /// Verification needs at least one approvement, at least one implementation, and a state of
    /// Processing, Completed or Closed.
    /// </summary>
    protected virtual bool CanAddVerificationInternal(Document document, Profile profile)
    {
        return document.Approvement.Any() &&
               document.Implementation.Any() &&
               document.State.In(DocumentState.Processing, DocumentState.Completed, DocumentState.Closed);
    }

    /// <summary>
    /// Настройка шаблона документа для формирования файла
    /// </summary>
    /// <param name="template">шаблон документа для формирования файла</param>
    /// <param name="query">Мобильный запрос на скачивание документа</param>
    /// <param name="profile">Профиль пользователя</param>
    protected virtual void FillTemplate(IDocumentTemplate template, TDownloadDocumentRequest query, Profile profile)
    {
        template.AddAcquaintance = query.AddAcquaintance;
        template.AddImplementation = query.AddImplementation;

        // Attachments are set on the template only when requested, so otherwise the template keeps
        // whatever the resolver gave it.
        if (query.AddAttachments)
        {
            template.Attachments = GetPrintableAttachments(template.Document);
        }
    }

    /// <summary>
    /// Настройка шаблона документа для формирования файла (способ заполнения может быть реализован в наследниках обработчика)
    /// </summary>
    protected virtual Task FillTemplateAsync(IDocumentTemplate template, TDownloadDocumentRequest query, Profile profile, CancellationToken ct = default)
    {
        FillTemplate(template, query, profile);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Возвращает печатные вложения
    /// </summary>
    protected virtual IReadOnlyCollection<Attachment> GetPrintableAttachments(Document document)
    {
        return document.Attachments;
    }

    /// <summary>
    /// Валидация мобильного запроса на скачивание документа
    /// </summary>
    /// <param name="query">Мобильный запрос на скачивание документа</param>
    /// <param name="document">Скачиваемый документ</param>
    /// <param name="profile">Профиль авторизованного пользователя</param>
    protected virtual void Validate(TDownloadDocumentRequest query, Document document, Profile profile)
    {
        // Each optional section is checked with the same rule that set the draft flag; a failing
        // check throws with no message.
        if (query.AddAcquaintance && !CanAddAcquaintance(document, profile))
        {
            throw new ValidationException();
        }

        if (query.AddAttachments && !CanAddAttachments(document, profile))
        {
            throw new ValidationException();
        }

        if (query.AddImplementation && !CanAddImplementation(document, profile))
        {
            throw new ValidationException();
        }

        if (query.AddVerification && !CanAddVerification(document, profile))
        {
            throw new ValidationException();
        }
    }
}
