/*
 * Queues one medium-priority job per feedback job. Each queued job sends the feedback text and
 * time, together with the employee looked up by ID, to every feedback service the provider
 * returns.
 */
using Demands.Core.Data.API;
using Demands.Services;
using Demands.Services.Jobs;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Demands.Application.JobSchedulers
{
    public class SendFeedbackJobScheduler : JobScheduler<SendFeedbackJob>
    {
        private IFeedbackServiceProvider provider;
        private IEmployeeService employeeService;

        public SendFeedbackJobScheduler(IFeedbackServiceProvider feedbackServiceProvider, IEmployeeService employeeService)
        {
            provider = feedbackServiceProvider;
            this.employeeService = employeeService;
        }

        protected override void Schedule(IEnumerable<SendFeedbackJob> jobs)
        {
            foreach (var job in jobs)
            {
                JobStorage.ScheduleJob(() => ExecuteAsync(job), Core.Data.DTO.Changes.JobPriority.Medium);
            }
        }

        public async Task ExecuteAsync(SendFeedbackJob job)
        {
            var feedbackServices = provider.GetAll();
            // Services are awaited one after another, so a failure in one stops the sends to the
            // services after it.
            foreach (var feedbackService in feedbackServices)
            {
                var employee = employeeService.GetEmployee(job.EmployeeId);
                await feedbackService.SendAsync(employee, job.Text, job.Time);
            }
        }
    }
}
