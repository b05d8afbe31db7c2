using Demands.Core.Model.Documents;

namespace Demands.Services.Templates;

/// <summary>Renders templates to HTML, PDF or DOCX.</summary>
public interface ITemplateRenderer
{
    Task<Stream> GetPDF(IDocumentTemplate template, CancellationToken ct = default);

    Task<string> GetHTML(Template template, CancellationToken ct = default);

    /// <summary>The named template rendered to HTML with the document as its model.</summary>
    Task<string> GetHTML(Document document, string template);
}
