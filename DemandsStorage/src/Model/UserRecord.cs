/*
 * Extends the Identity user with Guid keys, a nullable last password change time and an expiration
 * switch that starts on.
 */
using System;
using Microsoft.AspNetCore.Identity;

namespace Demands.Storage.Model
{
    public class UserRecord : IdentityUser<Guid>
    {
        public DateTime? LastPasswordChangedTime { get; set; }

        public bool PasswordExpirationEnabled { get; set; } = true;
    }
}
