/*
 * Warms the user settings cache at startup by returning the cache's own initialization task,
 * passing the caller's cancellation token.
 */
using Demands.Services;

namespace Demands.Web.Common.Startup.Tasks;

public class UserSettingsCacheStartupTask : IStartupTask
{
    private readonly UserSettingsCache _cache;

    public Task Run(CancellationToken ct)
    {
        return _cache.Initialize(ct);
    }

    public UserSettingsCacheStartupTask(UserSettingsCache cache)
    {
        _cache = cache;
    }
}
