using Demands.Application.View.DTO.Queries;
using Demands.Core.Model.Profiles;

namespace Demands.Application.Requests;

/// <summary>
/// Base of the view query handlers. A handler overrides either the synchronous Execute or
/// ExecuteAsync; GetDrafts gives the blank query a profile may send, filled by FillDraft.
/// </summary>
public abstract class QueryHandler<TQuery> : RequestHandler<TQuery>
	where TQuery : QueryViewDTO, new()
{
	public override Task<object> ExecuteAsync(TQuery request, CancellationToken ct) => Task.FromResult(Execute(request));

	protected virtual object Execute(TQuery request)
		=> throw new NotSupportedException($"{GetType().Name} overrides neither Execute nor ExecuteAsync.");

	/// <summary>One draft for the profile, or none when the profile may not run the query.</summary>
	public IReadOnlyCollection<TQuery> GetDrafts(Profile profile)
	{
		if (profile == null || !CanExecute(profile))
			return Array.Empty<TQuery>();

		var draft = new TQuery { ProfileId = profile.Id };
		FillDraft(draft, profile);
		return new[] { draft };
	}

	/// <summary>Hook for nested drafts and defaults; the plain draft carries only the profile.</summary>
	protected virtual void FillDraft(TQuery draft, Profile profile)
	{
	}
}
