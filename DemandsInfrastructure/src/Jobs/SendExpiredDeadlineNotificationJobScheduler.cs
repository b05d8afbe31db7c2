/*
 * Builds and sends a daily reminder about overdue documents. ExecuteJob gathers employees who are
 * not fired and have a domain login, and takes each one's employee profile. For each profile it
 * counts documents across the profile's holders twice: once with only the Expired status token,
 * and once with the Expired and InWork tokens together. It treats the difference between the two
 * counts as delegated work. Each message becomes a view DTO and is scheduled as a child job that
 * calls ExecuteNotify, and the schedules are committed by saving the change storage.
 */
using System.Text;
using Demands.Application;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Push;
using Demands.Common;
using Demands.Core;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;
using Demands.Services.Extensions;
using Demands.Services.Jobs;
using Demands.Services.Jobs.Push;
using Demands.Services.Profiles;
using Demands.Services.Search;
using static Demands.Core.Model.DocumentUserStatus;

namespace Demands.Infrastructure.Jobs;

/// <summary>
/// Daily job that queues one overdue-documents notification for each active employee who has a
/// domain login.
/// </summary>
public class SendExpiredDeadlineNotificationJobScheduler
	: RecurringJobScheduler<SendExpiredDeadlineNotificationJobScheduler>
{
	public override string JobId => "SendExpiredDeadlineNotification";

	/// <summary>
	/// Cron.Daily(6) produces a once-a-day schedule at hour 6.
	/// </summary>
	protected override string CronExpression => Hangfire.Cron.Daily(6);

	/// <summary>
	/// These services are resolved from the service locator on every property access, not held in
	/// fields.
	/// </summary>
	private static Services.IEmployeeService _employeeService =>
		Service<Services.IEmployeeService>.GetInstance();

	private static ISearchEngine _searchEngine => Service<ISearchEngine>.GetInstance();

	private static ITokenFactory _tokenFactory => Service<ITokenFactory>.GetInstance();

	private static TokenDefinitionProvider _tokenDefinitions =>
		Service<TokenDefinitionProvider>.GetInstance();

	private static JobContextAccessor _jobContextAccessor =>
		Service<JobContextAccessor>.GetInstance();

	private static IExternalNotificationServiceProvider _notificationServiceProvider =>
		Service<IExternalNotificationServiceProvider>.GetInstance();

	protected override async Task ExecuteJob()
	{
		// The first ToList runs the employee query before profile aggregation begins. Single
		// throws if an employee has no employee-type profile or has more than one, and that stops
		// the whole run.
		var employees = _employeeService.GetAll()
			.Where(x => !x.IsFired)
			.Where(x => !x.DomainLogin.IsNullOrEmpty())
			.ToList()
			.Select(x => Services.Profiles.Profiles.AggregatedFor(x)
				.Single(p => p.MainProfile.Type == ProfileType.Employee))
			.ToList();

		// Both tokens are built once and reused in every employee's searches.
		var expiredToken = _tokenFactory.Create(_tokenDefinitions.DocumentUserStatus, Expired);
		var inWorkToken = _tokenFactory.Create(_tokenDefinitions.DocumentUserStatus, InWork);

		var messages = new List<ExpiredDocumentsNotificationJob>();
		foreach (var aggregateProfile in employees)
		{
			var holders = aggregateProfile.GetHolders();

			var allExpiredDocumentsCount =
				await _searchEngine.CountDocuments([expiredToken], holders);

			// Employees with no overdue documents get no message.
			if (allExpiredDocumentsCount <= 0)
				continue;

			// The second search runs only for employees whose overall expired count is positive.
			var expiredAndInWorkDocumentsCount =
				await _searchEngine.CountDocuments([expiredToken, inWorkToken], holders);

			// Example: 7 expired documents overall, 5 of them both expired and in work, gives 2
			// delegated documents.
			var expiredAndInWorkDelegatedDocumentsCount =
				allExpiredDocumentsCount - expiredAndInWorkDocumentsCount;

			messages.Add(new ExpiredDocumentsNotificationJob
			{
				ReceiverProfile = aggregateProfile.MainProfile,
				NotificationTitle = GetNotificationTitle(allExpiredDocumentsCount),
				NotificationText = GetNotificationText(
					expiredAndInWorkDocumentsCount,
					expiredAndInWorkDelegatedDocumentsCount),
				NotifyViaExternalServices = true,
				CreateTime = SystemTime.Now
			});
		}

		// Each notification is scheduled as its own child job of this run, so one failed send does
		// not block the others.
		var parentJobId = _jobContextAccessor.JobContext.JobId;

		foreach (var message in messages)
		{
			// The lambda below captures this messageDTO, so each child job carries its own
			// message.
			var messageDTO = message.ToMessageViewDTO();
			JobStorage.ScheduleJob(new ScheduleJobChange
			{
				ParentJobId = parentJobId,
				MethodCall = () => this.ExecuteNotify(messageDTO),
				Priority = JobPriority.Normal
			});
		}

		// The scheduled jobs take effect only once the changes are saved.
		await ChangeStorage.SaveChanges();
	}

	public async Task ExecuteNotify(ExpiredDocumentsMessageViewDTO messageDTO)
	{
		// Starts one send for each service the provider returns and awaits all of them together.
		await TaskEx.WhenAll(_notificationServiceProvider
			.GetAll()
			.Select(x => x.SendAsync(messageDTO)));
	}

	private static string GetNotificationTitle(int expiredDocumentsCount)
	{
		// ToQuantity chooses among the three Russian plural forms to match the count.
		var quantityByWords = expiredDocumentsCount
			.ToQuantity("просроченный документ", "просроченных документа", "просроченных документов");
		// The title carries the total expired count, including documents that are delegated.
		return $"У вас {quantityByWords} на исполнении";
	}

	private static string GetNotificationText(int expiredAndInWorkDocumentsCount,
		int expiredAndInWorkDelegatedDocumentsCount)
	{
		var stringBuilder = new StringBuilder();

		// A line is appended only for a positive count, so an employee whose overdue documents are
		// all delegated gets a single line. AppendLine leaves a trailing newline on the text.
		if (expiredAndInWorkDocumentsCount > 0)
		{
			var inWorkLabel = expiredAndInWorkDocumentsCount
				.ToQuantity("документ", "документа", "документов");
			stringBuilder.AppendLine($"{inWorkLabel} у вас в работе");
		}
		if (expiredAndInWorkDelegatedDocumentsCount > 0)
		{
			var delegatedLabel =
				expiredAndInWorkDelegatedDocumentsCount.ToQuantity("документ", "документа", "документов");
			stringBuilder.AppendLine($"{delegatedLabel} в работе у ваших подчинённых");
		}

		return stringBuilder.ToString();
	}
}
