namespace Demands.Templates.Models;

/// <summary>
/// What the start-up page tells the browser: whether the application is initialized and has to be
/// opened elsewhere (the org-structure service asks for a refresh), and where.
/// </summary>
public class StartupState
{
    public bool IsInitialized { get; set; }

    public string RedirectUrl { get; set; }
}
