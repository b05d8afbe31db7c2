/*
 * Builds email jobs from a password reset result and adds them to the shared PendingJobs queue for
 * later scheduling.
 */
namespace Demands.Services.Jobs
{
    public static class UserPendingJobs
    {
        public static void AddSendPasswordResetJob(RequestPasswordResetResult result)
        {
            var job = new SendPasswordResetJob
            {
                UserId = result.UserId,
                Email = result.Email,
                PasswordResetToken = result.PasswordResetToken
            };
            PendingJobs.Add(job);
        }

        /// <summary>
        /// Takes a RequestPasswordResetResult as well. Its PasswordResetToken becomes the
        /// registration confirmation token.
        /// </summary>
        public static void AddSendRegistrationConfirmationJob(RequestPasswordResetResult result)
        {
            var job = new SendRegistrationConfirmationJob
            {
                UserId = result.UserId,
                Email = result.Email,
                RegistrationConfirmationToken = result.PasswordResetToken
            };
            PendingJobs.Add(job);
        }
    }
}
