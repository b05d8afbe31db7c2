/*
 * Fluent builder that keeps an application name and a host. It then creates a client with no API
 * key over a web API for that host, using SenderOptions shaped by the optional callback as the
 * notifications builder.
 */
using System.ComponentModel;

namespace Cyriren.Integration.Notifications.Options;

/// <summary>
/// Конфигуратор отправителя событий.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public sealed class SenderConfiguration
{
    private string _applicationName;
    private string _host;

    internal SenderConfiguration(string applicationName)
    {
        _applicationName = applicationName;
    }

    /// <summary>
    /// Устанавливает хост системы NotificationCenter
    /// </summary>
    public SenderConfiguration Host(string host)
    {
        // A null argument keeps the previously set host.
        _host = host ?? _host;
        return this;
    }

    public INotificationCenter Build(Action<SenderOptions> build = null)
    {
        var senderOptions = new SenderOptions();
        build?.Invoke(senderOptions);

        var api = new NotificationCenterWebApi(_host, null);
        var notificationCenter = new NotificationCenterClient(_applicationName, senderOptions, api);
        return notificationCenter;
    }
}
