/*
 * Emails registration-confirmation links, queuing one medium-priority job per request. The job
 * fills a configured URL format with the user ID and confirmation token and renders the link into
 * the confirmation template. It then sends the resulting HTML to the job's email address.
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
    public class SendRegistrationConfirmationJobScheduler : JobScheduler<SendRegistrationConfirmationJob>
    {
        private readonly IEmailService _emailService;
        private readonly DemandsConfiguration _config;
        private readonly ITemplateRenderer _templateRenderer;

        protected override void Schedule(IEnumerable<SendRegistrationConfirmationJob> jobs)
        {
            foreach (var job in jobs)
            {
                JobStorage.ScheduleJob(() => ExecuteSendRegistrationConfirmation(job), Core.Data.DTO.Changes.JobPriority.Medium);
            }
        }

        public async Task ExecuteSendRegistrationConfirmation(SendRegistrationConfirmationJob job)
        {
            // As with password resets, a non-null override format replaces the configured one.
            // HttpUtility.UrlEncode turns a token containing "=" into "%3d", and the user ID
            // appears as 32 hex digits without hyphens.
            var url = (_config.OverrideConfirmRegistrationUrlFormat ?? _config.ConfirmRegistrationUrlFormat)
                .FormatWith(job.UserId.ToString("N"), HttpUtility.UrlEncode(job.RegistrationConfirmationToken));
            var registrationTemplate = new RegistrationConfirmationTemplate { Url = url };
            var html = await _templateRenderer.GetHTML(registrationTemplate, CancellationToken.None);
            // The address and subject come straight from the job and this call, and only the HTML
            // body depends on the rendered template.
            await _emailService.SendHtmlMailAsync(job.Email, "[Solo] Подтверждение регистрации", html);
        }

        public SendRegistrationConfirmationJobScheduler(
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
