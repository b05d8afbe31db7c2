/*
 * Contract that renders a named HTML template with a view model to a string.
 */
namespace Demands.Printing.DinkToDPF;
public interface IHtmlTemplateService
{
    Task<string> RenderTemplateAsync<TViewModel>(string filename, TViewModel viewModel, IDictionary<string, object>? viewData = default, CancellationToken ct = default);
}
