/*
 * Logs at Debug level when a first page of tab results disagrees with the tab's attention-item
 * total, summed over the current user's aggregated profiles. Derived pipelines supply readers for
 * the tab id, skip, count and result size. The result always passes through unchanged.
 */
using Microsoft.Extensions.Logging;
using Demands.Application.Requests;
using Demands.Core;
using Demands.Core.Model.Search;
using Demands.Request;
using Demands.Services;
using Demands.Services.Profiles;
using Demands.Services.Search;

namespace Demands.Web.DebugPipelines;

public abstract class TabCounterLogPipeline<TRequest>(IUserService userService,
	ILogger<TabCounterLogPipeline<TRequest>> logger) : RequestPipeline<TRequest>
	where TRequest : IRequestDTO
{
	protected abstract Func<TRequest, Guid> TabId { get; }
	protected abstract Func<TRequest, int> Skip { get; }
	protected abstract Func<TRequest, int> Count { get; }
	protected abstract Func<object?, int> ResultCount { get; }

	public override async Task<object?> HandleAsync(TRequest request, RequestHandlerDelegate<object> next, CancellationToken ct)
	{
		var result = await next();
		if (!logger.IsEnabled(LogLevel.Debug))
			return result;

		var tabs = (await Task.WhenAll(Profiles.AggregatedFor(userService.User).Select(async
				x => await Service<SectionCache>.GetInstance().Get(x, ct))))
			.Select(x => x.SingleOrDefault(s => s.Tabs.Any(t => t.Id == TabId(request))))
			.Select(x => x?.Tabs.SingleOrDefault(t => t.Id == TabId(request)))
			.Where(x => x != null)
			.ToList();
		
		// The total is null when every matching tab has empty AttentionItemIds. It is also null
		// when no tab matched, because All returns true on an empty list.
		int? itemsCount = !tabs.All(x => x!.AttentionItemIds.IsEmpty())
			? tabs.Sum(x => x!.AttentionItemIds.Count)
			: null;

		// Logging happens only for a first page that came back short, meaning the whole list fit
		// in one page. For example, Skip 0, Count 50, 12 results and 15 attention ids logs. A full
		// page of 50 results would not log, since more pages may follow.
		if (itemsCount is { } c && Skip(request) == 0 && 
			ResultCount(result) < Count(request) &&
			c != ResultCount(result))
		{
			logger.LogDebug("ItemsCount: {ItemsCount}; ResultCount: {ResultCount}, TabId: {TabId}",
				itemsCount, ResultCount(result), TabId(request));
		}

		return result;
	}
}
