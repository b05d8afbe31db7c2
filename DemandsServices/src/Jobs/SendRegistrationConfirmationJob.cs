/*
 * Job data for emailing a registration confirmation token to a user.
 */
using System;

namespace Demands.Services.Jobs
{
    public class SendRegistrationConfirmationJob : Job
    {
        public Guid UserId { get; set; }
        public string Email { get; set; }
        public string RegistrationConfirmationToken { get; set; }
    }
}
