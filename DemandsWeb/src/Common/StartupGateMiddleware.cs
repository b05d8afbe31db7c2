/*
 * Holds back requests until startup work and the org-structure load are done. Invoke reads the
 * startup-task flag and the org-structure load state, and triggers a refresh when one is required.
 * It passes the request on only when the flag is true and the state is CompleteSuccessfully.
 * Otherwise it renders a StartupLayout page to HTML and writes it as the response instead of
 * calling the next middleware.
 */
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Services.OrgStructure;
using Demands.Services.Templates;
using Demands.Templates.Models;
using Demands.Web.Common.Startup;
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;

namespace Demands.Web.Common;

public class StartupGateMiddleware
{
    private readonly OrgStructureConfiguration _orgStructureConfiguration;
    private readonly StartupTaskStateHolder _startupTaskStateHolder;
    private readonly OrgStructureLoadStateHolder _orgStructureLoadStateHolder;
    private readonly RequestDelegate _next;
    private ITemplateRenderer TemplateRenderer => Service<ITemplateRenderer>.GetInstance();

    public StartupGateMiddleware(
        OrgStructureConfiguration orgStructureConfiguration,
        StartupTaskStateHolder startupTaskStateHolder,
        OrgStructureLoadStateHolder orgStructureLoadStateHolder,
        RequestDelegate next
    ) {
        _orgStructureConfiguration = orgStructureConfiguration;
        _startupTaskStateHolder = startupTaskStateHolder;
        _orgStructureLoadStateHolder = orgStructureLoadStateHolder;
        _next = next;
    }

    public async Task Invoke(HttpContext context)
    {
        var isStartupTaskCompleted = _startupTaskStateHolder.Get();
        var orgStructureLoadState = _orgStructureLoadStateHolder.Get();

        // The state was read before the refresh, so this request still gets the startup page even
        // if the refresh succeeds; later requests read the new state.
        if (orgStructureLoadState == OrgStructureLoadState.RefreshRequired)
        {
            await OrgStructure.OrgStructureApi.Refresh();
        }

        if (isStartupTaskCompleted && orgStructureLoadState == OrgStructureLoadState.CompleteSuccessfully)
        {
            await _next(context);
            return;
        }

        StartupState startupState = new();
        // Only RefreshRequired marks the page as initialized and gives it the configured redirect
        // URL; other incomplete states render a default StartupState.
        if (orgStructureLoadState is OrgStructureLoadState.RefreshRequired)
        {
            startupState.IsInitialized = true;
            startupState.RedirectUrl = _orgStructureConfiguration.RedirectUrl;
        }

        var templateCurr = new StartupLayout(startupState);

        var html = await TemplateRenderer.GetHTML(templateCurr);

        context.Response.ContentType = "text/html; charset=utf-8";
        await context.Response.WriteAsync(html);
    }
}
