/*
 * Job data for emailing a password reset token to a user.
 */
using System;

namespace Demands.Services.Jobs
{
    public class SendPasswordResetJob : Job
    {
        public Guid UserId { get; set; }
        public string Email { get; set; }
        public string PasswordResetToken { get; set; }
    }
}
