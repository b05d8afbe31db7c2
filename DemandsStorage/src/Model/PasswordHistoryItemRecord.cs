/*
 * One past password hash of a user, with its creation time and the owning user.
 */
namespace Demands.Storage.Model
{
    public class PasswordHistoryItemRecord : Record
    {
        public string PasswordHash { get; set; }
        public DateTime CreateTime { get; set; }
        public Guid UserId { get; set; }
        public UserRecord User { get; set; }
    }
}
