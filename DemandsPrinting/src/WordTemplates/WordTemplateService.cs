/*
 * Fills Word templates with values from a model. The constructor indexes field providers by
 * template name. A render call takes the template path or a supplied stream and asks the matching
 * provider for the model's fields. Blank plain-text, rich-text and table-cell values are replaced
 * with the configured default, and the fields are passed to the template engine. Only the stream
 * overload runs the engine under a timeout.
 */
using System.IO;
using Demands.Common;
using Demands.Printing.WordTemplates.WordFields;

namespace Demands.Printing.WordTemplates;

internal sealed class WordTemplateService : IWordTemplateService
{
    private readonly Dictionary<string, ITemplateWordFieldProvider> _componentControlProviderByTemplateName;
    private readonly WordTemplateEngine _wordTemplateEngine;
    private readonly WordTemplateLocator _wordTemplateLocator;
    private readonly WordTemplatesConfiguration _config;

    public Task<Stream> GetTemplateFileAsync(string templateName, CancellationToken ct = default)
    {
        string filePath = _wordTemplateLocator.GetTemplateFilePath(templateName);
        return TaskEx.AsTask<Stream>((Stream)File.OpenRead(filePath));
    }

    public Task<Stream> RenderTemplateAsync<TModel>(
        TModel model,
        string templateName,
        WordTemplateResultFormat resultFormat,
        CancellationToken ct = default)
    {
        string filePath = _wordTemplateLocator.GetTemplateFilePath(templateName);
        List<IWordField> wordFieldWithValues = GetComponentControls(model, templateName);
        return Task.FromResult<Stream>(_wordTemplateEngine.FillTemplate(filePath, wordFieldWithValues, resultFormat));
    }

    public Task<Stream> RenderTemplateAsync<TModel>(
        TModel model,
        string templateName,
        Stream templateStream,
        WordTemplateResultFormat resultFormat,
        CancellationToken ct = default)
    {
        List<IWordField> controls = GetComponentControls(model, templateName);
        return ExecuteSafely(() => Task.FromResult<Stream>(_wordTemplateEngine.FillTemplate(templateStream, (IReadOnlyCollection<IWordField>)controls, resultFormat)));
    }

    private List<IWordField> GetComponentControls<TModel>(TModel model, string templateName)
    {
        // The indexer throws KeyNotFoundException when no provider is registered for templateName.
        var componentFields = _componentControlProviderByTemplateName[templateName]
                            .Get((object)model);
        // Values are changed in place through the internal setters, so the provider's own objects
        // carry the default; DualStateRichTextWordField and other field types are left untouched.
        componentFields.OfType<PlainTextWordField>().Where<PlainTextWordField>(x => x.Value.IsNullOrWhiteSpace()).ForEach(x => x.Value = _config.EmptyFieldDefaultValue);
        componentFields.OfType<RichTextWordField>().Where<RichTextWordField>(x => x.Value.IsNullOrWhiteSpace()).ForEach(x => x.Value = _config.EmptyFieldDefaultValue);
        componentFields
            .OfType<TableWordField>()
            .SelectMany(x => x.Rows.SelectMany(row => row.Cells))
            .Where(x => x.Value.IsNullOrWhiteSpace())
            .ForEach(x => x.Value = _config.EmptyFieldDefaultValue);
        return componentFields;
    }

    private T ExecuteSafely<T>(Func<T> func)
    {
        var task = Task.Run(func);
        // Wait returns after TemplateRenderingTimeout without stopping the work, which may
        // continue on its thread; if func threw, Wait rethrows it wrapped in an
        // AggregateException.
        task.Wait(_config.TemplateRenderingTimeout);
        if (!task.IsCompleted)
            throw new FileConversionException($"Template rendering timeout exceeds ({_config.TemplateRenderingTimeout.TotalMilliseconds} ms)", (int)_config.TemplateRenderingTimeout.TotalMilliseconds);
        // In the stream overload T is Task<Stream>, so this returns the already completed task
        // wrapping the engine's stream.
        return task.Result;
    }

    public WordTemplateService(
        WordTemplateEngine wordTemplateEngine,
        IEnumerable<ITemplateWordFieldProvider> componentControlProviders,
        WordTemplateLocator wordTemplateLocator,
        WordTemplatesConfiguration config)
    {
        _wordTemplateEngine = wordTemplateEngine;
        _wordTemplateLocator = wordTemplateLocator;
        _config = config;
        // ToDictionary throws ArgumentException when two providers share a TemplateName, so each
        // template name must be registered only once.
        _componentControlProviderByTemplateName = componentControlProviders.ToDictionary(x => x.TemplateName);
    }
}
