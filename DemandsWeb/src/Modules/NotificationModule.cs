/*
 * Registers the feedback, email and external notification services plus the broadcaster. The email
 * feedback service is added only when FeedbackConfiguration lists at least one address; otherwise
 * IFeedbackService gets no registration here.
 */
using Demands.Application;
using Demands.Core.Configurations;
using Demands.Infrastructure;
using Demands.Infrastructure.NotificationAgent;
using Demands.Infrastructure.Public.Extensions;
using Demands.Services;
using Demands.Web.Push;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Web.Modules
{
    public class NotificationModule : Common.IModule
    {
        private readonly FeedbackConfiguration _config;

        public NotificationModule(IConfiguration config)
        {
            _config = config.GetCustomConfig<FeedbackConfiguration>();
        }

        public void RegisterServices(IServiceCollection services)
        {
            if (_config.Emails.Any())
            {
                services.AddSingleton<IFeedbackService, EmailFeedbackService>();
            }

            services.AddSingleton<IFeedbackServiceProvider, FeedbackServiceProvider>();
            services.AddSingleton<IEmailService, EmailService>();
            // IExternalNotificationService gets two implementations: resolving IEnumerable yields
            // the integration-center one and then the email one, while a single resolve yields the
            // email one.
            services.AddSingleton<IExternalNotificationService, IntegrationCenterNotificationService>();
            services.AddSingleton<IIntegrationCenterNotificationService, IntegrationCenterNotificationService>();
            services.AddSingleton<IExternalNotificationService, EmailNotificationService>();
            services.AddSingleton<IExternalNotificationServiceProvider, ExternalNotificationServiceProvider>();
            services.AddSingleton<IBroadcaster, Broadcaster>();
            
        }
    }
}
