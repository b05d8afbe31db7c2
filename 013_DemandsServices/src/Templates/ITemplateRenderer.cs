using Demands.Core.Model.Documents;

namespace Demands.Services.Templates;

/// <summary>Renders templates to HTML, PDF or DOCX.</summary>
public interface ITemplateRenderer
{
    Task<Stream> GetPDF(Template template, CancellationToken ct = default);

    Task<Stream> GetPDF(IDocumentTemplate template, CancellationToken ct = default);

    Task<string> GetHTML(Template template, CancellationToken ct = default);

    /// <summary>The named template rendered to HTML with the document as its model.</summary>
    Task<string> GetHTML(Document document, string template);

    /// <summary>The named template rendered with the document as its model.</summary>
    Task<Stream> GetPDF(Document document, string template, CancellationToken ct = default);

    Task<Stream> GetLandscapePDF(Document document, string template, CancellationToken ct = default);

    Task<Stream> GetLandscapePDF(Template template, CancellationToken ct = default);

    Task<Stream> GetDOCX(Document document, string template, CancellationToken ct = default);

    Task<Stream> GetDOCX(Document document, string templateName, Stream templateFile, CancellationToken ct = default);

    Task<Stream> GetDOCXAndConvertToPDF(Document document, string template, CancellationToken ct = default);

    Task<Stream> GetDOCXAndConvertToPDF(Document document, string templateName, Stream templateFile, CancellationToken ct = default);

    Task<Stream> GetDOCX(Template template, CancellationToken ct = default);
}
