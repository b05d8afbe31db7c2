/*
 * Loads, uploads, copies, deletes and serves document attachments, with a buffer cache in front of
 * the file data service. Download applies its optional steps in a fixed order, each feeding its
 * stream to the next: scratch overlay, then verified PDF, then watermark. Inline PDF renderings
 * and diffs are stored under ids derived from the source ids with Xor and fixed constants. A
 * static per-key lock with a second lookup makes sure only one caller per key builds and caches
 * that file. Email files also have their nested attachments extracted and uploaded.
 */
using Demands.Core;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Microsoft.Extensions.Logging;
using Solo.Toolbox.Common;
using System.IO;
using System.Threading;

namespace Demands.Services.Attachments;

public class AttachmentService : IAttachmentService
{
    private readonly IFileDataService fileDataService;
    private readonly AttachmentBufferCache attachmentBufferCache;
    private readonly IEmailAttachmentsExtractor emailAttachmentsExtractor;
    private readonly IFileDiffGenerator fileDiffGenerator;
    private readonly IFileSanitizer fileSanitizer;
    private readonly IAttachmentVerifier attachmentVerifier;
    private readonly ScratchService scratchService;
    private readonly Templates.IWatermarkOverlayService watermarkOverlayService;
    private readonly ILogger<AttachmentService> logger;

    /// <summary>
    /// These locks are static, so they serialise work per derived id across every instance in the
    /// process, not just within one service object.
    /// </summary>
    private static readonly KeyLock<Guid> DownloadDiffLock = new();
    private static readonly KeyLock<Guid> DownloadInlineLock = new();

    /// <summary>
    /// Fixed constants combined with attachment ids by Xor to get the storage ids of diff, verified
    /// and inline files; changing one would make lookups miss files already stored under the old
    /// derived ids.
    /// </summary>
    private static readonly Guid DiffXorId = new("{EC8008DC-5E57-4C7E-8ED6-8CA1134B6108}");
    private static readonly Guid VerifiedXorId = new("{4385CD6C-C65C-467E-80EA-D3D18A7733D9}");
    private static readonly Guid InlineXorId = new("{B6E1D9FD-7120-428C-B217-73B15B995BA2}");
    private readonly IFileConverter fileConverter;

    public AttachmentService(IFileDataService fileDataService, AttachmentBufferCache attachmentBufferCache,
        IEmailAttachmentsExtractor emailAttachmentsExtractor, IFileDiffGenerator fileDiffGenerator,
        IFileSanitizer fileSanitizer, IAttachmentVerifier attachmentVerifier, ScratchService scratchService,
        Templates.IWatermarkOverlayService watermarkOverlayService, ILogger<AttachmentService> logger,
        IFileConverter fileConverter)
    {
        this.fileDataService = fileDataService;
        this.attachmentBufferCache = attachmentBufferCache;
        this.emailAttachmentsExtractor = emailAttachmentsExtractor;
        this.fileDiffGenerator = fileDiffGenerator;
        this.fileSanitizer = fileSanitizer;
        this.attachmentVerifier = attachmentVerifier;
        this.scratchService = scratchService;
        this.watermarkOverlayService = watermarkOverlayService;
        this.logger = logger;
        this.fileConverter = fileConverter;
    }

    /// <summary>
    /// Starts every lookup at once and awaits them together, so one failed id faults the whole
    /// call; the result keeps the order of the input ids.
    /// </summary>
    public Task<Attachment[]> GetAttachments(IEnumerable<Guid> ids, CancellationToken ct = default)
        => Task.WhenAll(ids.Select(x => GetAttachment(x, ct)));

    /// <summary>
    /// Serves from the buffer cache when possible; otherwise it downloads, builds the Attachment
    /// (email extraction included) and caches it for the next call.
    /// </summary>
    public async Task<Attachment> GetAttachment(Guid id, CancellationToken ct = default)
    {
        var cacheValue = attachmentBufferCache.Get(id);
        if (cacheValue is not null) return cacheValue;

        var file = await fileDataService.Download(id, ct);
        if (file is null)
            throw new InvalidOperationException($"Не удалось скачать вложение {id}");

        var result = await GetAttachment(file, ct);
        attachmentBufferCache.Add(result);
        return result;
    }

    /// <summary>
    /// Swallows every exception, cancellation included, and returns null instead.
    /// </summary>
    public async Task<Attachment> TryGetAttachment(Guid id, CancellationToken ct = default)
    {
        try
        {
            return await GetAttachment(id, ct);
        }
        catch
        {
            return null;
        }
    }

    public async Task<AttachmentFile> Upload(string fileName, Stream fileStream, CancellationToken ct = default)
    {
        // A file name with no extension, such as "report", is rejected before any upload happens.
        if (string.IsNullOrEmpty(Path.GetExtension(fileName)))
        {
            throw new ArgumentNullException("Не указано расширение файла " + fileName);
        }

        var file = new AttachmentFile(fileName, fileStream);
        return await Upload(file, ct);
    }

    /// <summary>
    /// Sanitizes before uploading so the stored bytes are the cleaned ones, then builds and caches
    /// the Attachment; the same file object passed in is returned.
    /// </summary>
    public async Task<AttachmentFile> Upload(AttachmentFile fileInfo, CancellationToken ct = default)
    {
        //Удаляем из вложения скрипты если есть
        fileSanitizer.Sanitize(fileInfo);

        await fileDataService.Upload(fileInfo, ct);

        var attachment = await GetAttachment(fileInfo, ct);

        attachmentBufferCache.Add(attachment);

        return fileInfo;
    }

    public async Task<Attachment> Copy(Attachment attachment, CancellationToken ct = default)
    {
        var copy = await fileDataService.Copy(attachment.Id, ct);
        // The copy takes the source attachment's hash rather than one computed from the copied
        // file.
        copy.FileHash = attachment.Hash; 
        return copy.ToAttachment();
    }

    /// <summary>
    /// The main file must be marked deleted, and its failure propagates; the derived inline
    /// rendering is only best-effort and a failure there is just logged.
    /// </summary>
    public async Task BanAttachment(Guid attachmentId, CancellationToken ct = default)
    {
        using var scope = logger.BeginScope("{AttachmentId}", attachmentId);

        await fileDataService.MarkAsDeleted(attachmentId, ct);

        try
        {
            await fileDataService.MarkAsDeleted(attachmentId.Xor(InlineXorId), ct);
        }
        catch (Exception exception)
        {
            logger.LogWarning("Failed to delete inline attachment." + Environment.NewLine + exception.Message);
        }
    }

    /// <summary>
    /// Passes the result of the file data service straight through; callers elsewhere in this class
    /// treat it as possibly null.
    /// </summary>
    public async Task<AttachmentFile> Download(Guid attachmentId, CancellationToken ct)
            => await fileDataService.Download(attachmentId, ct);

    public async Task<AttachmentFile> Download(Attachment attachment, Action<AttachmentDownloadOptionsBuilder> configure, CancellationToken ct = default)
    {
        var options = GetAttachmentDownloadOptions(configure, attachment);

        // The download starts here without being awaited, so the scratch step can chain onto it.
        var fileTask = options.NeedInline
            ? DownloadInline(attachment, ct)
            : fileDataService.Download(attachment.Id, ct);

        // When CanApplyOptions is true the file is returned exactly as downloaded, with none of
        // the steps below applied.
        if (options.CanApplyOptions())
            return await fileTask;

        var attachmentId = attachment.Id;
        Stream stream = null;

        if (options.NeedScratch)
        {
            stream = await GetStream(options, fileTask, ct);
        }

        var file = await fileTask;

        // If scratches already produced a stream, TryGetStream keeps it and this step works on
        // that overlaid stream; only when no stream exists yet is the file checked for PDF or
        // converted.
        if (options.NeedVerify)
        {
            if (!TryGetStream(file, ref stream))
                throw new InvalidOperationException("Неверный формат вложения для преобразования в PDF.");

            stream = await attachmentVerifier.GetVerifiedPDF(options.Document, attachment, stream,
                options.AddConfidenceSheet);
            // Only verified output gets a different id; scratched or watermarked output keeps the
            // attachment's own id.
            attachmentId = attachmentId.Xor(VerifiedXorId);
        }

        if (options.WatermarkText != null)
        {
            if (!TryGetStream(file, ref stream))
                throw new InvalidOperationException("Неверный формат вложения для преобразования в PDF.");

            stream = await watermarkOverlayService.OverlayWatermarkAsync(stream, options.WatermarkText, ct);
        }

        // Reached with no stream when NeedScratch, NeedVerify and WatermarkText are all unset, in
        // which case the original bytes are returned.
        stream ??= file.FileStream;

        // The name always ends in .pdf, e.g. "act.docx" becomes "act.pdf", even when the stream is
        // the untouched original.
        return new AttachmentFile(attachmentId, Path.ChangeExtension(attachment.FileName, "pdf"), stream);
    }

    /// <summary>
    /// Fills a null stream with the file itself when it is a PDF, or with a converted PDF when the
    /// converter supports the file; returns false only when the stream is still null and neither
    /// applies.
    /// </summary>
    private bool TryGetStream(AttachmentFile file, ref Stream stream)
    {
        if (stream is null)
        {
            if (file.IsPdfDocument())
            {
                stream = file.FileStream;
            }
            else if (fileConverter.CanConvertToPdf(file))
            {
                stream = fileConverter.ConvertToPdf(file);
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    private static AttachmentDownloadOptions GetAttachmentDownloadOptions(Action<AttachmentDownloadOptionsBuilder> optionBuilder, Attachment attachment)
    {
        var operationOptions = new AttachmentDownloadOptionsBuilder();
        optionBuilder.Invoke(operationOptions);
        var options = operationOptions.Build(attachment);
        return options;
    }

    private async Task<Stream> GetStream(AttachmentDownloadOptions options, Task<AttachmentFile> fileTask, CancellationToken ct)
    {
        // Chains onto the pending download so the overlay service receives the stream without this
        // method awaiting the file first.
        Task<Stream> streamTask = fileTask.ContinueWith(x => x.Result.FileStream, ct);

        var scratches = options.Document.GetAttachmentPublishedScratches(options.Attachment.Id);

        // With no published scratches for this attachment the raw stream is returned unchanged.
        if (!scratches.Any())
            return await streamTask;

        // A non-empty AppliedScratches narrows the published scratches to those in both lists; a
        // null or empty one keeps all published scratches.
        if (options.AppliedScratches is { Count: > 0 })
            scratches = scratches.Intersect(options.AppliedScratches).ToList();

        return await scratchService.OverlayScratches(streamTask, scratches, ct);
    }

    /// <summary>
    /// A PDF attachment is returned as is; otherwise a stored inline rendering is looked up, and
    /// only if none exists is one built and cached under the lock.
    /// </summary>
    private async Task<AttachmentFile> DownloadInline(Attachment attachment, CancellationToken ct)
    {
        var attachmentId = attachment.Id;

        if (attachment.IsPdfDocument())
            return await fileDataService.Download(attachmentId, ct);

        var inlineAttachmentId = attachmentId.Xor(InlineXorId);
        var inlineFile = await fileDataService.Download(inlineAttachmentId, ct);

        if (inlineFile is not null)
            return inlineFile;

        try
        {
            await DownloadInlineLock.EnterLock(inlineAttachmentId);

            // Checked again after taking the lock because another caller may have built and stored
            // the rendering while this one waited.
            inlineFile = await fileDataService.Download(inlineAttachmentId, ct);

            if (inlineFile is not null)
                return inlineFile;

            var file = await fileDataService.Download(attachmentId, ct);

            if (file.IsPdfDocument())
                return file;

            // For emails the rendering is not converted; it is the nested PDF attachment whose
            // name contains the fixed fragment, found through the cached or freshly built
            // Attachment.
            if (file.IsEmail())
            {
                //должно быть после Верификации!!!
                var nested = await GetAttachment(file.Id, ct);
                var mailHtmlAttachment = nested.NestedAttachments.FirstOrDefault(x => x.FileName.Contains("Электронное письмо") && x.IsPdfDocument())!;
                return await fileDataService.Download(mailHtmlAttachment.Id, ct);
            }

            using var scope = logger.BeginScope("{AttachmentId}", file.Id);
            logger.LogInformation("Start converting {FileName}", file.FileName);

            var buffer = fileConverter.ConvertToPdf(file);
            // Rewound before upload so CacheUpload reads from the start, and rewound again
            // afterwards so the caller also reads from the start.
            buffer.Seek(0, SeekOrigin.Begin);
            inlineFile = new AttachmentFile(inlineAttachmentId, Path.ChangeExtension(file.FileName, "pdf"), buffer);
            await fileDataService.CacheUpload(inlineFile, ct);
            inlineFile.FileStream.Seek(0, SeekOrigin.Begin);

            logger.LogInformation("Finish converting {FileName}", file.FileName);
        }
        finally
        {
            DownloadInlineLock.ExitLock(inlineAttachmentId);
        }

        return inlineFile;
    }

    /// <summary>
    /// The diff id comes from both attachment ids and DiffXorId, so a diff built once for the pair
    /// is found by the first lookup below.
    /// </summary>
    public async Task<AttachmentFile> DownloadDiff(Document document, Attachment originalAttachment, Attachment changedAttachment, CancellationToken ct = default)
    {
        //не менять, любые изменения привносят путаницу
        var diffAttachmentId = originalAttachment.Id.Xor(changedAttachment.Id).Xor(DiffXorId);

        var diffFile = await fileDataService.Download(diffAttachmentId, ct);

        if (diffFile is not null)
            return diffFile;

        try
        {
            // Same double check as for inline renderings: the diff is looked up again under the
            // lock before generating it.
            await DownloadDiffLock.EnterLock(diffAttachmentId);

            diffFile = await fileDataService.Download(diffAttachmentId, ct);

            if (diffFile is not null)
                return diffFile;

            // Both source files are downloaded at the same time and awaited together.
            var originalStreamTask = fileDataService.Download(originalAttachment.Id, ct);
            var changedStreamTask = fileDataService.Download(changedAttachment.Id, ct);

            await Task.WhenAll(originalStreamTask, changedStreamTask);

            // For a changed file "contract.docx" the output is "contract diff.pdf" and the
            // generator is given the extension ".docx".
            var diffFileName = Path.GetFileNameWithoutExtension(changedAttachment.FileName) + " diff.pdf";
            var buffer = await fileDiffGenerator.GeneratePDFDiff(originalStreamTask.Result.FileStream, changedStreamTask.Result.FileStream, Path.GetExtension(changedAttachment.FileName), diffFileName, ct);
            diffFile = new AttachmentFile(diffAttachmentId, diffFileName, buffer);
            await fileDataService.CacheUpload(diffFile, ct);
            diffFile.FileStream.Seek(0, SeekOrigin.Begin);
        }
        finally
        {
            DownloadDiffLock.ExitLock(diffAttachmentId);
        }

        return diffFile;
    }

    /// <summary>
    /// Builds an Attachment from a downloaded or uploaded file, computing the hash only when the
    /// file has none.
    /// </summary>
    private async Task<Attachment> GetAttachment(AttachmentFile file, CancellationToken ct = default)
    {
        if (file.FileHash is null)
            file.ComputeHash();

        var attachment = file.ToAttachment();

        if (file.IsEmail())
        {
            // Rewound because hashing or an earlier read may have left the stream at its end.
            file.FileStream.Seek(0, SeekOrigin.Begin);
            var emailAttachments = await emailAttachmentsExtractor.GetEmailAttachments(file.FileStream, ct);
            if (emailAttachments.Any())
            {
                // Nested files are uploaded before they are listed on the parent, and
                // NestedAttachments is set only when at least one was extracted.
                await Task.WhenAll(emailAttachments.Select(x => fileDataService.Upload(x, ct)).ToList());
                attachment.NestedAttachments = emailAttachments.Select(x => x.ToAttachment()).ToList();
            }
        }

        return attachment;
    }
}
