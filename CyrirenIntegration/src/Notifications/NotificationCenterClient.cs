/*
 * Turns either a message or a set of fluent options into Notification arrays, stamps each
 * notification with the application name and hands them to the API as one publish request.
 * Subscribe and unsubscribe requests go straight to the API. Both send paths meet in the private
 * array Send, which makes no API call when nothing was produced.
 */
using Cyriren.Integration.Notifications.Api;

namespace Cyriren.Integration.Notifications;

internal class NotificationCenterClient : INotificationCenter
{
    private readonly string _applicationName;
    private readonly INotificationsBuilder _notificationsBuilder;

    private readonly INotificationCenterApi _api;

    public NotificationCenterClient(string applicationName, INotificationsBuilder notificationsBuilder,
        INotificationCenterApi api)
    {
        _applicationName = applicationName;
        _notificationsBuilder = notificationsBuilder;

        _api = api;
    }

    public Task Send(object message, CancellationToken cancel)
    {
        // The builder decides what a message produces. An empty result makes the private Send
        // return without calling the API.
        Notification[] notifications = _notificationsBuilder.Build(message).ToArray();
        return Send(notifications, cancel);
    }

    public async Task SendNotification(Action<NotificationOptions> configure, CancellationToken cancel)
    {
        var options = new NotificationOptions();
        configure?.Invoke(options);

        // Building happens after configure has run, so the options are complete. With no receivers
        // the result is empty and nothing is sent.
        var packages = options.BuildNotifications().ToArray();
        await Send(packages, cancel);
    }

    public async Task Subscribe(string userLogin, string agentInstanceId, CancellationToken cancel = default)
    {
        await _api.Subscribe(new SubscribeRequest()
        {
            UserLogin = userLogin,
            AgentInstanceId = agentInstanceId
        }, cancel);
    }

    public async Task Unsubscribe(string userLogin, CancellationToken cancel = default)
    {
        await _api.Unsubscribe(new UnsubscribeRequest()
        {
            UserLogin = userLogin,
        }, cancel);
    }

    private async Task Send(Notification[] notifications, CancellationToken cancel)
    {
        if (notifications.Length == 0) return;
        // The application name is set here rather than by the builders, so every published
        // notification carries this client's name whichever path produced it.
        foreach (var notification in notifications) notification.ApplicationName = _applicationName;
        await _api.Publish(new PublishRequest()
        {
            Notifications = notifications,
        }, cancel);
    }
}
