/*
 * Holds the application name, host and API key, and BuildClient passes this instance as the
 * notifications builder of a new client over a web API for that host.
 */
using System.ComponentModel;

namespace Cyriren.Integration.Notifications.Options;

[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class NotificationCenterOptions : SenderOptions
{
    private readonly string _application;

    internal NotificationCenterOptions(string application)
    {
        _application = application;
    }

    public string? Host { get; set; }
    public Guid? ApiKey { get; set; }

    internal INotificationCenter BuildClient()
    {
        var api = new NotificationCenterWebApi(Host!, ApiKey);
        var client = new NotificationCenterClient(_application, this, api);
        return client;
    }
}
