/*
 * Holds builders registered through OnMessage and, as a composite INotificationsBuilder, yields
 * the notifications from each builder in turn for a message.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Cyriren.Integration.Notifications.Api;

namespace Cyriren.Integration.Notifications.Options;

[EditorBrowsable(EditorBrowsableState.Never)]
public class SenderOptions : INotificationsBuilder
{
    /// <summary>
    /// Registration order is kept here and sets the order in which notifications are yielded.
    /// </summary>
    private List<INotificationsBuilder> _builders = new();

    internal SenderOptions() { }

    public MessageOptions<T> OnMessage<T>()
    {
        MessageOptions<T> builder = new();
        // The registered instance is returned, so the caller's later configuration of it takes
        // effect.
        _builders.Add(builder);
        return builder;
    }

    /// <summary>
    /// Lazy iterator: builders run only as the result is enumerated, and with none registered
    /// nothing is yielded.
    /// </summary>
    IEnumerable<Notification> INotificationsBuilder.Build(object message)
    {
        foreach (INotificationsBuilder builder in _builders)
            foreach (Notification notification in builder.Build(message))
                yield return notification;
    }
}
