/*
 * Public entry point for publishing notifications, either from an arbitrary message object or from
 * options configured by a callback, and for subscribing or unsubscribing a user login.
 */
using System;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Cyriren.Integration.Notifications.Api;

namespace Cyriren.Integration.Notifications;

public interface INotificationCenter
{
    Task Send(object message, CancellationToken cancel = default);
    Task SendNotification(Action<NotificationOptions> build, CancellationToken cancel = default);

    /// <summary>
    /// Subscribing takes both the login and an agent instance id, while Unsubscribe needs only the
    /// login.
    /// </summary>
    Task Subscribe(
        string userLogin,
        string agentInstanceId,
        CancellationToken cancel = default);

    Task Unsubscribe(string userLogin, CancellationToken cancel = default);
}
