using Demands.Templates.Models;
using Microsoft.AspNetCore.Mvc.Razor;

[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(Demands.Templates.Views.StartupLayoutView), @"mvc.1.0.view", @"/Views/Shared/StartupLayout.cshtml")]

namespace Demands.Templates.Views;

/// <summary>
/// The "StartupLayout" view (the page <c>StartupGateMiddleware</c> shows while the application
/// starts), written in the compiled form of the other views: it reloads itself until the start-up
/// tasks have run, or sends the browser to <see cref="StartupState.RedirectUrl"/> when the org
/// structure asks for it.
/// </summary>
[global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Shared/StartupLayout.cshtml")]
internal sealed class StartupLayoutView : RazorPage<StartupLayout>
{
    public override Task ExecuteAsync()
    {
        var state = Model.State;
        var refresh = state.IsInitialized && !string.IsNullOrEmpty(state.RedirectUrl) ? $"0; url={state.RedirectUrl}" : "5";
        WriteLiteral("<!DOCTYPE html>\n<html lang=\"ru\">\n<head>\n<meta charset=\"utf-8\" />\n<meta http-equiv=\"refresh\" content=\"");
        Write(refresh);
        WriteLiteral("\" />\n<title>Demands</title>\n</head>\n<body>\n<p>Приложение запускается, подождите…</p>\n</body>\n</html>\n");
        return Task.CompletedTask;
    }
}
