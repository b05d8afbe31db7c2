using Demands.Services.Templates;

namespace Demands.Templates.Models;

/// <summary>
/// The page shown while the application is starting (see <c>StartupGateMiddleware</c>); rendered from
/// the "StartupLayout" template with <see cref="State"/>.
/// </summary>
public class StartupLayout : Template
{
    public StartupLayout(StartupState state)
    {
        State = state;
    }

    public StartupState State { get; }
}
