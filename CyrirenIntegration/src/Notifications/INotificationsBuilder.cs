/*
 * Turns an arbitrary message object into a sequence of notifications.
 */
using System.Collections.Generic;
using Cyriren.Integration.Notifications.Api;

namespace Cyriren.Integration.Notifications;

internal interface INotificationsBuilder
{
    IEnumerable<Notification> Build(object message);
}
