using Demands.Core.Data.API;
using Demands.Core.Model.Commands;

namespace Demands.Application.Requests;

/// <summary>
/// Keeps unsent commands as drafts of their documents: the draft replaces the author's earlier
/// draft with the same id and is saved at once.
/// </summary>
public class CommandDraftService
{
	public async Task SaveDraft(DocumentCommand command)
	{
		ArgumentNullException.ThrowIfNull(command);
		var drafts = command.Document?.CommandDrafts;
		if (drafts != null)
		{
			drafts.RemoveAll(x => x.Id == command.Id);
			drafts.Add(command);
		}

		CommandDraftStorage.Upsert(command);
		await ChangeStorage.SaveChanges();
	}
}
