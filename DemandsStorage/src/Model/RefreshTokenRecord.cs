/*
 * Stores a user's refresh token with its JWT id, creation and expiry times, and used and
 * invalidated flags; unlike the other records here it does not derive from Record.
 */
namespace Demands.Storage.Model
{
    public class RefreshTokenRecord
    {
        public string Token { get; set; }
        public string JwtId { get; set; }
        public DateTime CreateTime { get; set; }
        public DateTime ExpirationTime { get; set; }
        public bool Used { get; set; }
        public bool Invalidated { get; set; }
        public Guid UserId { get; set; }
        public UserRecord User { get; set; }
    }
}
