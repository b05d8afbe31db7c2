// Stands in for OrgStructure, the client library of the org-structure service, which no package registry serves.
using System.Net.Http.Headers;
using Microsoft.Extensions.Logging;
using OrgStructure.Model;
using OrgStructure.Search;

namespace OrgStructure;

/// <summary>
/// The process-wide access to the organisation: started once, it loads the organisation from its
/// source, makes the views of it, tells the refresh handlers, and reloads it after the refresh
/// timeout or on <see cref="Refresh"/>.
/// </summary>
public static class OrgStructureApi
{
    private static readonly object Sync = new();
    private static OrgStructureApiConfig _config;
    private static Organization _organization;
    private static Task _loading;
    private static Timer _timer;

    /// <summary>
    /// Configures the API and loads the organisation. Starting again (a second host in the same
    /// process) replaces the settings and loads anew.
    /// </summary>
    public static async Task Start(Action<OrgStructureApiConfig> configure)
    {
        var config = new OrgStructureApiConfig();
        configure(config);
        if (config.FilePath == null && config.Host == null)
            throw new InvalidOperationException("No organisation source: call LoadFromFile or ConnectToHost");

        Task running;
        lock (Sync)
        {
            _config = config;
            _timer?.Dispose();
            _timer = null;
            running = _loading;
        }

        // A load of the previous settings still running finishes first, so the new load comes last.
        if (running is { IsCompleted: false })
            await running.ContinueWith(_ => { }, TaskScheduler.Default);

        await Refresh();
    }

    /// <summary>
    /// Loads the organisation again from its source. A call while a load runs waits for that load
    /// instead of starting another.
    /// </summary>
    public static Task Refresh()
    {
        lock (Sync)
        {
            if (_config == null)
                throw new InvalidOperationException("OrgStructureApi is not started");
            if (_loading is { IsCompleted: false })
                return _loading;
            _loading = LoadAsync(_config);
            return _loading;
        }
    }

    /// <summary>
    /// Asks the org-structure service to rebuild its organisation from its own sources (a POST of
    /// <c>{host}/api/organization/refresh</c>), so that the next <see cref="Refresh"/> loads the
    /// rebuilt data. With a file as the source there is no service to ask, and nothing is done.
    /// </summary>
    public static async Task RefreshServer()
    {
        OrgStructureApiConfig config;
        lock (Sync)
            config = _config ?? throw new InvalidOperationException("OrgStructureApi is not started");

        if (config.Host == null)
        {
            config.Logger.LogInformation("The organisation is read from {File}; there is no service to refresh", config.FilePath);
            return;
        }

        using var client = new HttpClient { BaseAddress = new Uri(config.Host.TrimEnd('/') + "/") };
        using var request = new HttpRequestMessage(HttpMethod.Post, "api/organization/refresh");
        if (config.AuthorizationSource != null)
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", await config.AuthorizationSource());

        using var response = await client.SendAsync(request);
        response.EnsureSuccessStatusCode();
        config.Logger.LogInformation("The org-structure service at {Host} refreshed its organisation", config.Host);
    }

    /// <summary>The current organisation; throws before the first load has finished.</summary>
    public static Organization GetOrganization() =>
        Volatile.Read(ref _organization) ?? throw new InvalidOperationException("The organisation is not loaded yet");

    private static async Task LoadAsync(OrgStructureApiConfig config)
    {
        var logger = config.Logger;
        try
        {
            logger.LogInformation("Loading organisation from {Source}", config.FilePath ?? config.Host);
            var json = config.FilePath != null
                ? await File.ReadAllTextAsync(config.FilePath)
                : await DownloadAsync(config);

            var organization = OrganizationLoader.Build(OrganizationLoader.Parse(json), config.RelationClasses);
            if (config.SearchViewEnabled)
                organization.SearchView = await OrganizationSearchView.BuildAsync(organization, CancellationToken.None);

            foreach (var builder in config.ViewBuilders)
                organization.ViewMap[builder.Key] = await builder.Build(organization);

            Volatile.Write(ref _organization, organization);
            logger.LogInformation("Organisation loaded: {OrgUnits} units, {People} people, {Appointments} appointments",
                organization.OrgUnits.Count, organization.People.Count, organization.Appointments.Count);

            foreach (var handler in config.RefreshedHandlers)
                await handler.RunAfterLoad(CancellationToken.None);
        }
        catch (Exception e)
        {
            logger.LogError(e, "Unable to load the organisation");
            throw;
        }
        finally
        {
            // Only the current settings keep reloading.
            if (ReferenceEquals(config, Volatile.Read(ref _config)))
                ScheduleRefresh(config);
        }
    }

    private static async Task<string> DownloadAsync(OrgStructureApiConfig config)
    {
        using var client = new HttpClient { BaseAddress = new Uri(config.Host.TrimEnd('/') + "/") };
        using var request = new HttpRequestMessage(HttpMethod.Get, "api/organization");
        if (config.AuthorizationSource != null)
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", await config.AuthorizationSource());

        using var response = await client.SendAsync(request);
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadAsStringAsync();
    }

    private static void ScheduleRefresh(OrgStructureApiConfig config)
    {
        if (config.RefreshTimeout is not { } timeout)
            return;

        lock (Sync)
        {
            _timer?.Dispose();
            _timer = new Timer(_ => Refresh().ContinueWith(t => config.Logger.LogError(t.Exception, "Scheduled refresh failed"),
                TaskContinuationOptions.OnlyOnFaulted), null, timeout, Timeout.InfiniteTimeSpan);
        }
    }
}
