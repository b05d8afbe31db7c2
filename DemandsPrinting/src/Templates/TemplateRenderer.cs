/*
 * Renders templates to HTML, PDF, DOCX or XLSX. HTML-based outputs first render through
 * IHtmlTemplateService. PDF then goes through IHtmlToPdfConverter, while XLSX loads the HTML into
 * an Aspose.Cells workbook. DOCX output, and PDF produced from Word templates, is delegated
 * entirely to IWordTemplateService. Only the IDocumentTemplate overload runs its conversion
 * through PrintingQueue; the other PDF methods call the converter directly.
 */
using System.Text;
using Aspose.Cells;
using Demands.Core.Model.Documents;
using Demands.Printing.DinkToDPF;
using Demands.Printing.WordTemplates;
using Demands.Services.Templates;

namespace Demands.Printing.Templates;

internal class TemplateRenderer : ITemplateRenderer
{
    private PrintingQueue _printingQueue;

    private IHtmlToPdfConverter _htmlToPdfConverter;

    private IHtmlTemplateService _htmlTemplateService;

    private IWordTemplateService _wordTemplateService;

    public TemplateRenderer(PrintingQueue printingQueue, IHtmlToPdfConverter htmlToPdfConverter, IHtmlTemplateService htmlTemplateService, IWordTemplateService wordTemplateService)
    {
        _printingQueue = printingQueue;
        _htmlToPdfConverter = htmlToPdfConverter;
        _htmlTemplateService = htmlTemplateService;
        _wordTemplateService = wordTemplateService;
    }

    /// <summary>
    /// Renders the template under its own Name with the template itself as the model and no extra
    /// variables. It then converts with default PdfRenderOptions.
    /// </summary>
    public async Task<Stream> GetPDF(Template template, CancellationToken ct = default(CancellationToken))
    {
        string content = await _htmlTemplateService.RenderTemplateAsync(template.Name, template, null, ct);
        return _htmlToPdfConverter.ConvertToPDF(content, new PdfRenderOptions());
    }

    /// <summary>
    /// The document is the model, and the template is exposed to the template engine as the
    /// "template" variable. The HTML-to-PDF step is queued and receives ct.
    /// </summary>
    public async Task<Stream> GetPDF(IDocumentTemplate template, CancellationToken ct = default(CancellationToken))
    {
        string documentContent = await _htmlTemplateService.RenderTemplateAsync(template.Name, template.Document, new Dictionary<string, object> { { "template", template } }, ct);
        return await _printingQueue.RunInQueue(() => _htmlToPdfConverter.ConvertToPDF(documentContent, new PdfRenderOptions()), ct);
    }

    /// <summary>
    /// Performs the same rendering as GetPDF(Template) but returns the HTML without converting it.
    /// </summary>
    public async Task<string> GetHTML(Template template, CancellationToken ct = default(CancellationToken))
    {
        return await _htmlTemplateService.RenderTemplateAsync(template.Name, template, null, ct);
    }

    /// <summary>
    /// Here the template is chosen by the name string, and the document is the model.
    /// </summary>
    public async Task<Stream> GetPDF(Document document, string template, CancellationToken ct = default(CancellationToken))
    {
        string content = await _htmlTemplateService.RenderTemplateAsync(template, document, null, ct);
        return _htmlToPdfConverter.ConvertToPDF(content, new PdfRenderOptions());
    }

    /// <summary>
    /// Differs from GetPDF(Document, string) only by passing PdfRenderOptions(null, true,
    /// PageSetup.A4) instead of the defaults.
    /// </summary>
    public async Task<Stream> GetLandscapePDF(Document document, string template, CancellationToken ct = default(CancellationToken))
    {
        string content = await _htmlTemplateService.RenderTemplateAsync(template, document, null, ct);
        return _htmlToPdfConverter.ConvertToPDF(content, new PdfRenderOptions(null, true, PageSetup.A4));
    }

    /// <summary>
    /// The caller's options go to the converter unchanged, so whatever Setup the converter does not
    /// handle is decided there.
    /// </summary>
    public async Task<Stream> GetPDF(Document document, string template, PdfRenderOptions options, CancellationToken ct = default(CancellationToken))
    {
        string content = await _htmlTemplateService.RenderTemplateAsync(template, document, null, ct);
        return _htmlToPdfConverter.ConvertToPDF(content, options);
    }

    public async Task<Stream> GetLandscapePDF(Template template, CancellationToken ct = default(CancellationToken))
    {
        string content = await _htmlTemplateService.RenderTemplateAsync(template.Name, template, null, ct);
        return _htmlToPdfConverter.ConvertToPDF(content, new PdfRenderOptions(null, true, PageSetup.A4));
    }

    /// <summary>
    /// Word rendering is picked by template name, and the output format is DOCX.
    /// </summary>
    public async Task<Stream> GetDOCX(Document document, string template, CancellationToken ct = default(CancellationToken))
    {
        return await _wordTemplateService.RenderTemplateAsync(document, template, WordTemplateResultFormat.DOCX, ct);
    }

    /// <summary>
    /// Uses the caller's template file stream instead of looking the template up by name.
    /// </summary>
    public async Task<Stream> GetDOCX(Document document, string templateName, Stream templateFile, CancellationToken ct = default(CancellationToken))
    {
        return await _wordTemplateService.RenderTemplateAsync(document, templateName, templateFile, WordTemplateResultFormat.DOCX, ct);
    }

    /// <summary>
    /// The Word template is rendered with WordTemplateResultFormat.PDF, so the Word service, not
    /// the HTML converter, produces the PDF.
    /// </summary>
    public async Task<Stream> GetDOCXAndConvertToPDF(Document document, string template, CancellationToken ct = default(CancellationToken))
    {
        return await _wordTemplateService.RenderTemplateAsync(document, template, WordTemplateResultFormat.PDF, ct);
    }

    public async Task<Stream> GetDOCXAndConvertToPDF(Document document, string templateName, Stream templateFile, CancellationToken ct = default(CancellationToken))
    {
        return await _wordTemplateService.RenderTemplateAsync(document, templateName, templateFile, WordTemplateResultFormat.PDF, ct);
    }

    /// <summary>
    /// The template object is both the model and, through its Name, the template selector.
    /// </summary>
    public async Task<Stream> GetDOCX(Template template, CancellationToken ct = default(CancellationToken))
    {
        return await _wordTemplateService.RenderTemplateAsync(template, template.Name, WordTemplateResultFormat.DOCX, ct);
    }

    public async Task<Stream> GetDOCXTemplateFile(string template, CancellationToken ct = default(CancellationToken))
    {
        return await _wordTemplateService.GetTemplateFileAsync(template, ct);
    }

    /// <summary>
    /// The rendered HTML is encoded as UTF-8 and loaded by Aspose.Cells with HtmlLoadOptions. The
    /// workbook is then saved as XLSX into a new MemoryStream, which is rewound for the caller. The
    /// input stream is disposed in finally, even when loading or saving throws.
    /// </summary>
    public async Task<Stream> GetXLSX(Document document, string template, CancellationToken ct = default(CancellationToken))
    {
        string content = await _htmlTemplateService.RenderTemplateAsync(template, document, null, ct);
        MemoryStream input = new MemoryStream(Encoding.UTF8.GetBytes(content));
        try
        {
            using Workbook workbook = new Workbook(input, new HtmlLoadOptions());
            MemoryStream memoryStream = new MemoryStream();
            workbook.Save(memoryStream, SaveFormat.Xlsx);
            memoryStream.Seek(0L, SeekOrigin.Begin);
            return memoryStream;
        }
        finally
        {
            if (input != null)
            {
                await input.DisposeAsync();
            }
        }
    }

    /// <summary>
    /// Takes no token, so this rendering cannot be cancelled.
    /// </summary>
    public async Task<string> GetHTML(Document document, string template)
    {
        return await _htmlTemplateService.RenderTemplateAsync(template, document, null, default(CancellationToken));
    }
}
