using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Application.View.DTO.Queries;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Templates;

namespace Demands.Application.View.QueryHandlers
{
    /// <summary>
    /// Обработчик мобильного запроса на скачивание вложения из документа
    /// </summary>
    public abstract class DownloadAttachmentBaseQueryViewHandler<TDownloadQuery, TDocument>
        : DocumentQueryViewHandler<TDownloadQuery, TDocument>
        where TDownloadQuery : DownloadAttachmentQueryViewDTO, new()
        where TDocument : Document
    {
        /// <summary>
        /// Сервис работы с вложениями
        /// </summary>
        private IFileConverter _fileConverter;
        private IAttachmentService _attachmentService;
        private WatermarkConfiguration _config;

        protected IAttachmentService AttachmentService => _attachmentService ??= Service<IAttachmentService>.GetInstance();

        private IAttachmentService attachmentService => AttachmentService;

        private IFileConverter fileConverter => _fileConverter ??= Service<IFileConverter>.GetInstance();

        private WatermarkConfiguration config => _config ??= Service<WatermarkConfiguration>.GetInstance();

        /// <summary>For handlers built without injection: the services come from the container on use.</summary>
        protected DownloadAttachmentBaseQueryViewHandler()
        {
        }

        /// <summary>
        /// Конструктор бызового обработчика мобильного запроса на скачивания вложения
        /// </summary>
        /// <param name="documentService">Сервис работы с документами</param>
        /// <param name="userService">Сервис работы с пользователями</param>
        /// <param name="fileConverter">Сервис конвертации файлов во вложении</param>
        /// <param name="attachmentService">Сервис работы с вложениями</param>
        /// <param name="config">Конфигурация, отвечающая за отображение имени пользователя на водяном знаке</param>
        protected DownloadAttachmentBaseQueryViewHandler(
            IDocumentService documentService,
            IUserService userService,
            IFileConverter fileConverter,
            IAttachmentService attachmentService,
            WatermarkConfiguration config)
            : base(documentService, userService)
        {
            _fileConverter = fileConverter;
            _attachmentService = attachmentService;
            _config = config;
        }

        /// <summary>
        /// Скачивает вложение нужным образом
        /// </summary>
        /// <param name="attachment">Вложение</param>
        /// <param name="downloadMode">Способ скачивания</param>
        /// <param name="document">Документ</param>
        /// <param name="ct">Токен отмены</param>
        protected virtual async Task<AttachmentFile> Download(Attachment attachment, string downloadMode, TDocument document, CancellationToken ct)
        {
            // The watermark is computed once per download and reused both to decide whether the
            // preview path may skip conversion and to stamp the result; a null value means no
            // per-user watermark applies.
            var watermark = document.GetWatermarkText(User, config);

            var file = await attachmentService.Download(attachment, options =>
            {
                // Any mode other than these four throws, so callers must run Validate against the
                // draft first; the draft only ever offers "default", "inline", "previewInNewTab",
                // and nothing here offers "verified".
                var builder = downloadMode switch
                {
                    "default" => options,
                    "inline" or "previewInNewTab" => GetPreviewBuilder(options, attachment, document, watermark),
                    "verified" => options.Verified(document, true),
                    _ => throw new ArgumentOutOfRangeException(nameof(downloadMode))
                };

                // Reassigning the lambda parameter only changes the local reference; the watermark
                // below is applied to whichever builder the mode selected.
                options = builder;

                // The watermark is added after the mode-specific options so it applies to every
                // mode, including the original file download in "default".
                if (watermark is not null)
                {
                    options.Watermark(watermark);
                }
            }, ct);

            return file;
        }

        /// <summary>
        /// Генерирует черновик для вложения
        /// </summary>
        /// <param name="attachment">Вложение для генерации черновика</param>
        /// <param name="document">Документ, в котором находится вложение</param>
        /// <param name="profile">Профиль пользователя, для которого генерируется черновик</param>
        protected DownloadAttachmentQueryViewDTO CreateDraft(Attachment attachment, TDocument document, Profile profile)
        {
            var draft = new DownloadAttachmentQueryViewDTO
            {
                DocumentId = document.Id,
                DocumentTypeId = document.Type.Id,
                ProfileId = profile.Id,
                AttachmentId = attachment.Id
            };
            draft.AvailableDownloadModes.Add("default");

            // Inline preview is offered only for files that end up viewable: already PDF,
            // convertible to PDF, or an email.
            if (attachment.IsPdfDocument() || fileConverter.CanConvertToPdf(attachment) || attachment.IsEmail())
            {
                draft.AvailableDownloadModes.Add("inline");
                // Opening in a new tab is limited to documents with Regular classification, even
                // when inline preview is available.
                if (document.SecurityClassification is SecurityClassification.Regular)
                {
                    draft.AvailableDownloadModes.Add("previewInNewTab");
                }
            }

            // PreviewExtension is set only when inline preview is offered; otherwise the client
            // gets null and must not expect a preview file.
            draft.PreviewExtension = draft.AvailableDownloadModes.Contains("inline")
                ? GetPreviewExtension(attachment, document)
                : null;

            return draft;
        }

        /// <summary>
        /// Валидация черновика для вложения, генерируемого до выполнения мобильного запроса
        /// </summary>
        /// <param name="query">Мобильный запрос на скачивание вложения</param>
        /// <param name="draft">Черновик вложения</param>
        protected void Validate(DownloadAttachmentQueryViewDTO query, DownloadAttachmentQueryViewDTO draft)
        {
            if (draft is null)
            {
                throw new ValidationException("Вложение не найдено");
            }

            // The requested mode must be one the draft offered, so a client cannot ask for a mode
            // that the document's classification or the file type rules out.
            if (!draft.AvailableDownloadModes.Contains(query.DownloadMode))
            {
                throw new ValidationException("Скачивание не доступно");
            }
        }

        /// <summary>
        /// Проверка - можно ли скачать заверенное вложение из документа
        /// </summary>
        protected bool CanDownloadVerified(Attachment attachment, TDocument document, Profile profile)
        {
            if (!document.Type.CanGetVerifiedDocument)
            {
                return false;
            }

            return CanDownloadVerifiedInternal(attachment, document, profile);
        }

        /// <summary>
        /// Внутренняя проверка - можно ли скачать заверенное вложение из документа
        /// </summary>
        protected virtual bool CanDownloadVerifiedInternal(Attachment attachment, TDocument document, Profile profile)
        {
            // Verification needs at least one approvement, at least one implementation, and a
            // state of Processing, Completed or Closed; this mirrors CanAddVerificationInternal in
            // the document handler.
            return document.Approvement.Any() &&
                   document.Implementation.Any() &&
                   document.State.In(DocumentState.Processing, DocumentState.Completed, DocumentState.Closed);
        }

        private string GetPreviewExtension(Attachment attachment, TDocument document)
        {
            // With a watermark, a convertible file is previewed as PDF because the watermark is
            // drawn onto the PDF, so even an image reports ".pdf" here.
            if (document.GetWatermarkText(User, config) is not null && fileConverter.CanConvertToPdf(attachment))
            {
                return ".pdf";
            }

            // Images without a watermark keep their own extension, for example "scan.png" gives
            // ".png"; every other previewable file reports ".pdf".
            return attachment.IsImage() ? Path.GetExtension(attachment.FileName) : ".pdf";
        }

        private AttachmentDownloadOptionsBuilder GetPreviewBuilder(AttachmentDownloadOptionsBuilder attachmentOptionsBuilder, Attachment attachment, TDocument document, WatermarkText watermark)
        {
            // The original file is returned as is only when nothing would need to be drawn on it:
            // no published markups, an image, Regular classification and no watermark. In any
            // other case it is rendered inline with markups.
            if (document.GetAttachmentPublishedScratches(attachment.Id).IsEmpty() &&
                attachment.IsImage() &&
                document.SecurityClassification is SecurityClassification.Regular &&
                watermark is null)
            {
                return attachmentOptionsBuilder;
            }

            return attachmentOptionsBuilder.Inline().Scratch(document, null);
        }
    }
}
