namespace Demands.Services.Templates;

public interface IDocumentTemplateService
{
    /// <summary>The printout of the template: the rendered document (or its scan) and the attachments asked for.</summary>
    Task<Stream> GetPdfAsync(IDocumentTemplate template, CancellationToken ct = default);
}
