/*
 * Builds the PDF for a document template. The base PDF is either the template's uploaded scan or a
 * freshly rendered template. Any attachments are downloaded and appended by
 * PDFService.AddAttachments inside the PrintingQueue. The result is converted to PDF/A-1a when
 * template.ConvertToPdfA is set. Each run logs its start time, finish time and elapsed
 * milliseconds at Debug level.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Printing.Specifications;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.Templates;
using Microsoft.Extensions.Logging;

namespace Demands.Printing.Templates;

internal sealed class DocumentTemplateService(
    PrintingQueue printingQueue,
    PDFService pdfService,
    ITemplateRenderer templateRenderer,
    IAttachmentService attachmentService,
    IPdfSpecificationConverter specificationConverter,
    ILogger<DocumentTemplateService> logger)
    : IDocumentTemplateService
{
    private PrintingQueue _printingQueue = printingQueue;

    private PDFService _pdfService = pdfService;

    private ITemplateRenderer _templateRenderer = templateRenderer;

    private IAttachmentService _attachmentService = attachmentService;

    private IPdfSpecificationConverter _specificationConverter = specificationConverter;

    private ILogger<DocumentTemplateService> _logger = logger;

    public async Task<Stream> GetPdfAsync(IDocumentTemplate template, CancellationToken ct = default(CancellationToken))
    {
        // Uses local time from DateTime.Now. Only the difference matters for the elapsed value in
        // the log.
        DateTime startTime = DateTime.Now;
        Stream documentPdfStream = await GetDocumentPdfAsync(template, ct);
        // With no attachments, the base PDF is returned as it is or after conversion, and no merge
        // or queue step runs.
        if (template.Attachments.IsEmpty())
        {
            Stream result = await ApplySpecificationAsync(documentPdfStream, template.ConvertToPdfA);
            DateTime finishTime = DateTime.Now;
            _logger.LogDebug("Finished generating PDF for template {TemplateName} without attachments: started {GenerationStarted}, finished {GenerationEnded}, elapsed {Elapsed} ms", template.Name, startTime, finishTime, (finishTime - startTime).TotalMilliseconds);
            return result;
        }
        Document document = template.Document;
        // This disposes the base PDF stream when the method ends, which is after AddAttachments
        // has read it. Both names refer to the same stream.
        await using Stream stream = documentPdfStream;
        AttachmentFile[] attachments = await TaskEx.WhenAll(template.Attachments.Select((Attachment x) => x.Id).Select((Guid x) => _attachmentService.Download(x, ct)));
        // The footer is the fixed phrase followed by the document number, e.g. Number 42 gives
        // "...№42". It is null when the flag is off.
        string? footer = template.AddDocumentFooterToAttachments ? "приложение к служебной записке №" + document.Number : null;
        // The merge runs in PrintingQueue with ct. It returns bytes, which are wrapped in a new
        // MemoryStream for the specification step.
        byte[] mergedPdf = await _printingQueue.RunInQueue(() => _pdfService.AddAttachments(documentPdfStream, attachments, document.Number.ToString(), footer), ct);
        Stream resultWithAttachments = await ApplySpecificationAsync(new MemoryStream(mergedPdf), template.ConvertToPdfA);
        DateTime endTime = DateTime.Now;
        _logger.LogDebug("Finished generating PDF for template {TemplateName} with attachments: started {GenerationStarted}, finished {GenerationEnded}, elapsed {Elapsed} ms", template.Name, startTime, endTime, (endTime - startTime).TotalMilliseconds);
        return resultWithAttachments;
    }

    /// <summary>
    /// When conversion is off, the input stream itself is returned and the caller owns it. When
    /// conversion is on, ToPdfA1 builds a new stream and the input is disposed afterwards.
    /// </summary>
    private async Task<Stream> ApplySpecificationAsync(Stream result, bool convertToPdfA)
    {
        if (!convertToPdfA)
        {
            return result;
        }
        await using Stream stream = result;
        return _specificationConverter.ToPdfA1(result);
    }

    /// <summary>
    /// An uploaded scan takes precedence: when DocumentScanAttachmentId has a value, the template
    /// renderer is never called. The downloaded FileStream is returned as it is.
    /// </summary>
    private async Task<Stream> GetDocumentPdfAsync(IDocumentTemplate template, CancellationToken ct)
    {
        Guid documentScanAttachmentId;
        if (!template.DocumentScanAttachmentId.HasValue)
        {
            return await _templateRenderer.GetPDF(template, ct);
        }

        documentScanAttachmentId = template.DocumentScanAttachmentId.GetValueOrDefault();
        return (await _attachmentService.Download(documentScanAttachmentId, ct)).FileStream;
    }
}
