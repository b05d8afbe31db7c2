/*
 * Push notification signalling that roles changed. It carries only its type.
 */
namespace Demands.Services.Jobs.Push
{
    public class RolesChangedNotificationJob : NotificationJob
    {
        public override string Type => "RolesChanged";
    }
}
