/*
 * Contract for Word templates: it fetches a template file by name, or renders a model into a named
 * template, optionally read from a given stream. The result is returned as a DOCX or PDF stream.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Printing.WordTemplates;

public interface IWordTemplateService
{
    Task<Stream> GetTemplateFileAsync(string templateName, CancellationToken ct = default);
    Task<Stream> RenderTemplateAsync<TModel>(TModel model, string templateName, WordTemplateResultFormat resultFormat, CancellationToken ct = default);
    Task<Stream> RenderTemplateAsync<TModel>(TModel model, string templateName, Stream templateStream, WordTemplateResultFormat resultFormat, CancellationToken ct = default);
}

public enum WordTemplateResultFormat
{
    DOCX,
    PDF
}
