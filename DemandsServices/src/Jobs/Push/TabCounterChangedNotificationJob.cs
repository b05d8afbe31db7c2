/*
 * Push notification signalling that tab counters changed. It carries only its type.
 */
namespace Demands.Services.Jobs.Push
{
    public class TabCounterChangedNotificationJob : NotificationJob
    {
        public override string Type => "TabCounterChanged";
    }
}
