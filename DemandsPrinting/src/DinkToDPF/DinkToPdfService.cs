/*
 * Implements IPdfService by handing the PDF work to PDFService. Page counting first downloads the
 * attachment. Concatenation is run through the shared PrintingQueue. Merging downloads every
 * attachment and then combines the files.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Services.Attachments;
using Demands.Services.Templates;

namespace Demands.Printing.DinkToDPF;

internal sealed class DinkToPdfService(PDFService pdfService, IAttachmentService attachmentService, PrintingQueue printingQueue) : IPdfService
{
    private readonly PrintingQueue _printingQueue = printingQueue;

    private readonly IAttachmentService _attachmentService = attachmentService;

    private readonly PDFService _pdfService = pdfService;

    public async Task<int> GetPagesCount(Attachment attachment)
    {
        // The download gets a default token, so a page count cannot be cancelled once it has
        // started.
        return _pdfService.GetPfdPageCount(await _attachmentService.Download(attachment.Id, default(CancellationToken)));
    }

    public Task ConcatenatePdfFiles(Stream[] inputStreams, Stream outputStream, CancellationToken ct = default(CancellationToken))
    {
        // The static concatenation runs inside PrintingQueue.RunInQueue, and ct is passed to the
        // queue rather than to the PDF call.
        return _printingQueue.RunInQueue(delegate
        {
            PDFService.ConcatenatePdfFiles(inputStreams, outputStream);
        }, ct);
    }

    public async Task<Stream> MergeAttachmentsAsync(IEnumerable<Attachment> attachments, CancellationToken ct = default(CancellationToken))
    {
        // TaskEx.WhenAll starts all the downloads together, and every download receives ct.
        AttachmentFile[] files = await TaskEx.WhenAll(attachments.Select((Attachment x) => x.Id).Select((Guid x) => _attachmentService.Download(x, ct)));
        // An empty attachment list returns Stream.Null and never calls InternalAddAttachments.
        return files.Any() ? _pdfService.InternalAddAttachments(null, files, null, null) : Stream.Null;
    }
}
