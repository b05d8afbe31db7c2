/*
 * Renders a view outside any request by building a throwaway HTTP and action context around the
 * service's own provider. It looks the view up by path first and by name second, fills a typed
 * view-data dictionary with the model and any extra entries, and renders into a string writer. A
 * view that cannot be found raises NotFoundException listing every searched location, and an error
 * during rendering becomes TemplateServiceException wrapping the cause.
 */
using Demands.Services.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewEngines;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Routing;

namespace Demands.Printing.DinkToDPF;

/// <summary>
/// Renders the compiled Razor views of the print templates to HTML outside any request: a view is
/// found by its path ("~/Views/Shared/X.cshtml") or by its name among the shared views
/// (/Views/Shared/{name}.cshtml). The views' injected services come from this service's scope.
/// </summary>
internal sealed class HtmlTemplateService : IHtmlTemplateService
{
    private readonly IRazorViewEngine _viewEngine;
    private readonly ITempDataProvider _tempDataProvider;
    private readonly IModelMetadataProvider _metadataProvider;
    private readonly IServiceProvider _serviceProvider;

    public HtmlTemplateService(
        IRazorViewEngine viewEngine,
        ITempDataProvider tempDataProvider,
        IModelMetadataProvider metadataProvider,
        IServiceProvider serviceProvider)
    {
        _viewEngine = viewEngine;
        _tempDataProvider = tempDataProvider;
        _metadataProvider = metadataProvider;
        _serviceProvider = serviceProvider;
    }

    public async Task<string> RenderTemplateAsync<TViewModel>(string filename, TViewModel viewModel,
        IDictionary<string, object>? viewData = default, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(filename))
        {
            throw new TemplateServiceException("Не указано имя шаблона");
        }

        ct.ThrowIfCancellationRequested();
        // Razor views resolve injected services through RequestServices, so their dependencies
        // come from this service's provider. Setting RequestAborted lets the cancellation token
        // reach any rendering code that checks it.
        var httpContext = new DefaultHttpContext { RequestServices = _serviceProvider, RequestAborted = ct };
        var actionContext = new ActionContext(httpContext, new RouteData(), new ActionDescriptor());
        var view = FindView(actionContext, filename);

        var viewDictionary = new ViewDataDictionary<TViewModel>(_metadataProvider, new ModelStateDictionary())
        {
            Model = viewModel
        };
        if (viewData != null)
        {
            // Entries are set through the indexer, so a key that is already present is overwritten
            // rather than causing an exception.
            foreach (var (key, value) in viewData)
            {
                viewDictionary[key] = value;
            }
        }

        await using var writer = new StringWriter();
        var viewContext = new ViewContext(
            actionContext,
            view,
            viewDictionary,
            new TempDataDictionary(httpContext, _tempDataProvider),
            writer,
            new HtmlHelperOptions());

        try
        {
            // Only rendering errors are wrapped here; a missing view has already thrown
            // NotFoundException from FindView unwrapped.
            await view.RenderAsync(viewContext);
        }
        catch (Exception e)
        {
            throw new TemplateServiceException($"Не удалось сформировать шаблон {filename}", e);
        }

        return writer.ToString();
    }

    private IView FindView(ActionContext actionContext, string filename)
    {
        // GetView resolves app-relative paths such as ~/Views/Shared/X.cshtml. A plain name fails
        // this lookup and falls through to FindView, which searches the engine's view locations.
        var byPath = _viewEngine.GetView(executingFilePath: null, viewPath: filename, isMainPage: true);
        if (byPath.Success)
        {
            return byPath.View;
        }

        var byName = _viewEngine.FindView(actionContext, filename, isMainPage: true);
        if (byName.Success)
        {
            return byName.View;
        }

        // The locations from both searches are joined so that the error shows every path that was
        // tried.
        var searched = byPath.SearchedLocations.Concat(byName.SearchedLocations);
        throw new NotFoundException($"Шаблон {filename} не найден (искали: {string.Join(", ", searched)})");
    }
}
