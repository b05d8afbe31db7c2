/*
 * Writes command draft changes into a DemandsContext. Preload finds a draft by Id, Update inserts
 * it when none exists and then refreshes its JSON value and edit time, and Remove deletes the
 * loaded draft. None of these calls save the context.
 */
using Demands.Common;
using Demands.Core.Data.DTO.Commands;
using Demands.Storage.Model;

namespace Demands.Storage.DataServices.Handlers;

public class CommandDraftChangeHandler : EntityChangeHandler<CommandDraftRecord, CommandDraftDataDTO>
{
	protected override CommandDraftRecord Preload(CommandDraftDataDTO dataDTO, DemandsContext context)
	{
		return context.CommandDrafts.Find(dataDTO.Id);
	}

	protected override void Update(CommandDraftDataDTO dataDTO, DemandsContext context)
	{
		CommandDraftRecord document = Preload(dataDTO, context);
		// Update acts as an upsert. For an unknown Id a new record is added, so author, command
		// type, document and create time are set only on creation and never overwritten later.
		if (document == null)
		{
			document = new()
			{
				Id = dataDTO.Id,
				CreateTime = SystemTime.Now,
				AuthorProfileType = dataDTO.Author.Type,
				AuthorProfileRealEmployeeId = dataDTO.Author.RealEmployeeId,
				AuthorProfileAppointmentId = dataDTO.Author.AppointmentId,
				CommandType = dataDTO.CommandType,
				DocumentId = dataDTO.DocumentId
			};
			context.CommandDrafts.Add(document);
		}

		// Runs on both paths, so a new draft gets its value and its LastEditTime as well.
		document.ValueJson = dataDTO.ValueJson;
		document.LastEditTime = SystemTime.Now;
	}

	protected override void Remove(CommandDraftDataDTO dataDTO, DemandsContext context)
	{
		CommandDraftRecord document = Preload(dataDTO, context);
		context.CommandDrafts.Remove(document);
	}
}
