using Demands.Core;
using Demands.Core.Model.Commands;
using Demands.Services;

namespace Demands.Application.Requests;

/// <summary>
/// Keeps unsent commands as drafts of their documents through <see cref="IDocumentCommandDraftService"/>:
/// the draft replaces the author's earlier draft with the same id and is saved at once.
/// </summary>
public class CommandDraftService
{
	public Task SaveDraft(DocumentCommand command)
	{
		ArgumentNullException.ThrowIfNull(command);
		// As when a command runs, a draft without a profile of its own is the operation profile's.
		command.Profile ??= Service<IUserService>.GetInstance().User.Profile;
		return Service<IDocumentCommandDraftService>.GetInstance().SaveDraft(command);
	}
}
