/*
 * Creates documents from stored periodic-document blueprints once a day. ExecuteJob loads every
 * periodic document and asks GetScheduledTime whether one is due. If so, it creates and registers
 * the document inside a document-service transaction, records the scheduled time as LastCreateTime
 * and saves that before moving on. Document ids come from the scheduled time and blueprint id, so
 * a rerun for the same occurrence finds the existing document instead of creating another.
 */
using Demands.Application;
using Demands.Common;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Jobs;
using Demands.Services.Types;

namespace Demands.Infrastructure.Jobs;

public class CreatePeriodicDocumentJobScheduler(
	IDocumentService documentService,
	IJobService jobService,
	IDocumentTypeProvider documentTypeProvider,
	IPeriodicDocumentDataService periodicDocumentDataService
)
	: RecurringJobScheduler<CreatePeriodicDocumentJobScheduler>
{
	private readonly IDocumentService _documentService = documentService;
	private readonly IJobService _jobService = jobService;
	private readonly IDocumentTypeProvider _documentTypeProvider = documentTypeProvider;

	private readonly IPeriodicDocumentDataService _periodicDocumentDataService =
		periodicDocumentDataService;

	public override string JobId => "CreatePeriodicDocument";

	/// <summary>
	/// Hangfire's daily cron at hour 5, so the job runs once a day.
	/// </summary>
	protected override string CronExpression => Hangfire.Cron.Daily(5);

	protected override async Task ExecuteJob()
	{
		var periodicDocuments = (await _periodicDocumentDataService.GetAll())
			.Select(x => x.FromDataDTO())
			.ToList();

		// Changes are saved per item, so an exception on a later item leaves earlier ones
		// recorded; LastCreateTime advances even when the document already existed.
		foreach (var periodicDocument in periodicDocuments)
		{
			var scheduledTime = GetScheduledTime(periodicDocument);
			if (scheduledTime == null)
				continue;

			await CreateAndRegisterDocument(periodicDocument, scheduledTime.Value);
			periodicDocument.LastCreateTime = scheduledTime;

			ChangeStorage.Update(periodicDocument.ToDataDTO());
			await ChangeStorage.SaveChanges();
		}
	}

	/// <summary>
	/// Returns the occurrence to create now, or null; one occurrence at most per call, so missed
	/// periods after a known LastCreateTime are caught up one per daily run.
	/// </summary>
	private DateTime? GetScheduledTime(PeriodicDocument document)
	{
		var today = SystemTime.Today;
		if (document.LastCreateTime == null)
		{
			// Never created: step through schedule occurrences until reaching today, and create
			// only if one lands exactly on today, so an earlier start with no occurrence today
			// yields null.
			var i = 0;
			var time = document.Schedule.StartTime;

			while (time < today)
			{
				i++;
				time = document.Schedule.GetNextStartTime(i);
			}

			return time == today ? time : null;
		}

		if (document.LastCreateTime >= today)
			return null;

		// The next occurrence is counted one period from the last creation, not from the original
		// start.
		var dateTime = new PeriodicDocumentSchedule
		{
			Period = document.Schedule.Period,
			StartTime = document.LastCreateTime.Value
		}.GetNextStartTime(1);

		return dateTime <= today ? dateTime : null;
	}

	private async Task CreateAndRegisterDocument(PeriodicDocument periodicDocument,
		DateTime scheduledTime)
	{
		var blueprint = periodicDocument.Blueprint;
		// The same scheduled time and blueprint give the same id, which lets the existence check
		// below skip repeats.
		var documentId = scheduledTime.ToGuid().Xor(blueprint.Id);

		if (await _documentService.Get(documentId) != null)
			return;

		var authorProfile = periodicDocument.AuthorProfile;

		await _documentService.ExecuteTransaction(documentId, async () =>
		{
			var documentType = _documentTypeProvider.GetType(blueprint.DocumentTypeId);
			var document = await _documentService.CreateNewDocument(documentType, authorProfile);
			var editCommand = DeepClone(blueprint, document)
				.ToEditCommand(document, authorProfile);
			MoveDeadlines(editCommand, scheduledTime, periodicDocument.Schedule.StartTime);

			await _documentService.ExecuteCommand(editCommand);

			var registerCommand = GetRegisterCommand(document, authorProfile);
			await _documentService.ExecuteCommand(registerCommand);

			// The request is read bypassing the cache and linked only when a
			// SetRequestDocumentCommand is offered for the new document.
			if (editCommand.Request != null)
			{
				var request = await _documentService.GetBypassCache(editCommand.Request.Id);

				var setRequestCommand = _documentService
					.GetCommandsBlanksFor<SetRequestDocumentCommand>(document, authorProfile)
					.SingleOrDefault();
				if (setRequestCommand != null)
				{
					setRequestCommand.Request = request;
					await _documentService.ExecuteCommand(setRequestCommand);
				}
			}

			await _jobService.SchedulePendingJobs();

			return document;
		});
	}

	/// <summary>
	/// Implementor and task ids are XORed with the new document id, so documents created from one
	/// blueprint do not share them.
	/// </summary>
	protected virtual DocumentBlueprint DeepClone(
		DocumentBlueprint blueprint, Document newDocument)
	{
		var clone = blueprint.DeepClone();
		clone.Implementors.ForEach(implementor =>
		{
			implementor.Id = implementor.Id.Xor(newDocument.Id);
			if (implementor.Task != null)
				implementor.Task.Id = implementor.Task.Id.Xor(newDocument.Id);
		});
		return clone;
	}

	/// <summary>
	/// Prefers registration, otherwise sends to approvement; First throws if neither command is
	/// offered.
	/// </summary>
	private DocumentCommand GetRegisterCommand(Document document, Profile authorProfile)
	{
		return (DocumentCommand)_documentService.GetCommandsBlanksFor<RegisterDocumentCommand>(document, authorProfile)
			.FirstOrDefault()
			?? _documentService.GetCommandsBlanksFor<SendToApprovementDocumentCommand>(document, authorProfile)
				.First();
	}

	/// <summary>
	/// Keeps each deadline's offset from the schedule's first start. Example: start on day 1,
	/// blueprint deadline on day 11 (offset 10 days), scheduled time on day 32, new deadline on day
	/// 42.
	/// </summary>
	private void MoveDeadlines(
		EditDocumentCommand editCommand,
		DateTime scheduledTime,
		DateTime firstStartTime)
	{
		if (editCommand.Deadline.HasValue)
			editCommand.Deadline = reCalculate(editCommand.Deadline.Value);

		editCommand.Implementors
			.Where(x => x.Deadline.HasValue)
			.ForEach(x => x.Deadline = reCalculate(x.Deadline.Value));
		return;

		DateTime reCalculate(DateTime blueprintDeadline) =>
			scheduledTime.Add(blueprintDeadline.Subtract(firstStartTime));
	}
}
