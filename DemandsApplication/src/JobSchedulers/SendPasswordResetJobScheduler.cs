/*
 * Emails password-reset links, queuing one medium-priority job per reset request. The job builds
 * the link from a configured URL format and renders it into the reset template. It then sends the
 * resulting HTML to the job's email address.
 */
using Demands.Core.Data.API;
using Demands.Services;
using Demands.Services.Jobs;
using Demands.Services.Templates;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Demands.Core;

namespace Demands.Application.JobSchedulers
{
    public class SendPasswordResetJobScheduler : JobScheduler<SendPasswordResetJob>
    {
        private readonly IEmailService _emailService;
        private readonly DemandsConfiguration _config;
        private readonly ITemplateRenderer _templateRenderer;

        protected override void Schedule(IEnumerable<SendPasswordResetJob> jobs)
        {
            foreach (var job in jobs)
            {
                JobStorage.ScheduleJob(() => ExecuteSendPasswordReset(job), Core.Data.DTO.Changes.JobPriority.Medium);
            }
        }

        public async Task ExecuteSendPasswordReset(SendPasswordResetJob job)
        {
            // The override format wins whenever it is non-null. The user ID is formatted with "N",
            // which gives 32 hex digits without hyphens. The token is URL-encoded so characters
            // such as + or / survive in the link. Both values fill the format's arguments in that
            // order.
            var url = (_config.OverrideResetPasswordUrlFormat ?? _config.ResetPasswordUrlFormat)
                .FormatWith(job.UserId.ToString("N"), HttpUtility.UrlEncode(job.PasswordResetToken));
            var resetPasswordTemplate = new ResetPasswordTemplate { Url = url };
            var html = await _templateRenderer.GetHTML(resetPasswordTemplate, CancellationToken.None);
            await _emailService.SendHtmlMailAsync(job.Email, "[Solo] Восстановление пароля", html);
        }

        public SendPasswordResetJobScheduler(
            IEmailService emailService,
            DemandsConfiguration config,
            ITemplateRenderer templateRenderer)
        {
            _emailService = emailService;
            _config = config;
            _templateRenderer = templateRenderer;
        }
    }
}
