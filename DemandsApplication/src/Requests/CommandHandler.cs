using Demands.Application.View.DTO.Command;
using Demands.Core.Model.Profiles;

namespace Demands.Application.Requests;

/// <summary>
/// Base of the view command handlers. A handler overrides either the synchronous Execute or
/// ExecuteAsync; GetDrafts gives the blank command a profile may send, filled by FillDraft.
/// </summary>
public abstract class CommandHandler<TCommand> : RequestHandler<TCommand>
	where TCommand : CommandViewDTO, new()
{
	public override Task<object> ExecuteAsync(TCommand request, CancellationToken ct) => Task.FromResult(Execute(request));

	protected virtual object Execute(TCommand request)
		=> throw new NotSupportedException($"{GetType().Name} overrides neither Execute nor ExecuteAsync.");

	/// <summary>One draft for the profile, or none when the profile may not run the command.</summary>
	public IReadOnlyCollection<TCommand> GetDrafts(Profile profile)
	{
		if (profile == null || !CanExecute(profile))
			return Array.Empty<TCommand>();

		var draft = new TCommand { ProfileId = profile.Id };
		FillDraft(draft, profile);
		return new[] { draft };
	}

	/// <summary>Hook for nested drafts and defaults; the plain draft carries only the profile.</summary>
	protected virtual void FillDraft(TCommand draft, Profile profile)
	{
	}
}
