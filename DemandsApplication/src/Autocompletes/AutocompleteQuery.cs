using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Request;
using Demands.Services;
using Newtonsoft.Json;

namespace Demands.Application.Autocompletes;

/// <summary>
/// Base of the autocomplete searches. A run initializes the query, takes the source items (or
/// groups), keeps those matching Term, orders them, cuts them to Count, marks the unavailable ones
/// and converts each value for the client. Subclasses override the steps they need.
/// </summary>
public abstract class AutocompleteQuery<T> : IAutocompleteQuery
{
	/// <summary>What the user typed; empty or null lists without filtering.</summary>
	public string Term { get; set; }

	/// <summary>How many items to return; PresetCount when not given.</summary>
	public int Count { get; set; }

	[JsonIgnore]
	public string RequestName => GetType().Name;

	/// <summary>The profile the search runs under.</summary>
	Guid IRequestDTO.ProfileId => Profile?.Id ?? Guid.Empty;

	protected virtual int PresetCount => 20;

	/// <summary>
	/// Whether a term typed in the wrong keyboard layout (Latin keys for Cyrillic letters and back)
	/// also matches.
	/// </summary>
	[JsonIgnore]
	protected bool ShouldRomanizeTerm { get; set; } = true;

	protected IUserService UserService => Service<IUserService>.GetInstance();

	protected User User => UserService.User;

	/// <summary>The current operation profile, or the main profile when none is chosen.</summary>
	protected Profile Profile => User?.Profile ?? User?.AggregatedProfile?.MainProfile;

	protected OrgStructureSearchScope OrgStructureSearch
		=> new(Service<IOrgStructureSearchService>.GetInstance(), Profile?.Appointment ?? User?.Appointment);

	public Task<AutocompleteQueryResult> Execute(CancellationToken ct) => Run(null, ct);

	/// <summary>Runs the search; convert, when given, replaces Convert for the item values.</summary>
	public async Task<AutocompleteQueryResult> Run(Func<T, object> convert = null, CancellationToken ct = default)
	{
		await InitializeAsync();
		var take = Count > 0 ? Count : PresetCount;

		var groups = GetSourceGroups();
		if (groups.Count > 0)
		{
			var resultGroups = new List<object>();
			foreach (var group in groups)
			{
				var items = ApplyOrder(Filter(ApplyTerm(group.Items))).ToList();
				await SetUnavailableAsync(items);
				resultGroups.Add(new AutocompleteGroup<object>
				{
					Title = group.Title,
					Items = items.Select(x => ToResultItem(x, convert)).ToList()
				});
			}

			return new AutocompleteQueryResult { Items = resultGroups };
		}

		var source = await GetSourceItemsAsync(ct);
		var found = ApplyOrder(Filter(ApplyTerm(source))).Take(take + 1).ToList();
		var hasMoreItems = found.Count > take;
		var page = found.Take(take).ToList();
		await SetUnavailableAsync(page);

		return new AutocompleteQueryResult
		{
			Items = page.Select(x => (object)ToResultItem(x, convert)).ToList(),
			HasMoreItems = hasMoreItems
		};
	}

	protected virtual Task InitializeAsync() => Task.CompletedTask;

	protected virtual Task<List<AutocompleteItem<T>>> GetSourceItemsAsync(CancellationToken ct) => Task.FromResult(GetSourceItems());

	protected virtual List<AutocompleteItem<T>> GetSourceItems() => GetSourceGroups().SelectMany(x => x.Items).ToList();

	/// <summary>Groups to show apart; none by default, and then the items are listed flat.</summary>
	protected virtual List<AutocompleteGroup<T>> GetSourceGroups() => new();

	/// <summary>Keeps the items whose title or subtitle holds every word of Term.</summary>
	protected virtual IEnumerable<AutocompleteItem<T>> ApplyTerm(IEnumerable<AutocompleteItem<T>> query)
	{
		if (string.IsNullOrWhiteSpace(Term))
			return query;

		var words = SplitTerm(Term);
		var alternative = ShouldRomanizeTerm ? SplitTerm(KeyboardLayout.Switch(Term)) : null;
		return query
			.Where(x => Matches(x, words) || (alternative != null && Matches(x, alternative)))
			.Select(x =>
			{
				x.RelevanceScore += GetRelevanceScore(x.Title, x.Subtitle, words.Concat(alternative ?? Array.Empty<string>()).ToHashSet());
				return x;
			});
	}

	protected virtual IOrderedEnumerable<AutocompleteItem<T>> ApplyOrder(IEnumerable<AutocompleteItem<T>> query)
		=> query.OrderByDescending(x => x.RelevanceScore).ThenBy(x => x.Title);

	/// <summary>Drops items the query excludes whatever the term.</summary>
	protected virtual IEnumerable<AutocompleteItem<T>> Filter(IEnumerable<AutocompleteItem<T>> query) => query;

	protected virtual void SetUnavailable(ICollection<AutocompleteItem<T>> items)
	{
	}

	protected virtual Task SetUnavailableAsync(ICollection<AutocompleteItem<T>> items)
	{
		SetUnavailable(items);
		return Task.CompletedTask;
	}

	/// <summary>The value sent to the client for an item.</summary>
	protected virtual object Convert(T entity) => entity;

	/// <summary>
	/// How well the texts match the term parts: a title word starting with a part counts most, a
	/// part inside the title less, a part inside the subtitle least.
	/// </summary>
	protected static int GetRelevanceScore(string title, string subtitle, ISet<string> termParts)
	{
		var score = 0;
		var titleText = title?.ToLowerInvariant() ?? string.Empty;
		var subtitleText = subtitle?.ToLowerInvariant() ?? string.Empty;
		var titleWords = titleText.Split(new[] { ' ', ',', '.', '-' }, StringSplitOptions.RemoveEmptyEntries);
		foreach (var part in termParts.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.ToLowerInvariant()))
		{
			if (titleWords.Any(w => w.StartsWith(part, StringComparison.Ordinal)))
				score += 3;
			else if (titleText.Contains(part, StringComparison.Ordinal))
				score += 2;
			else if (subtitleText.Contains(part, StringComparison.Ordinal))
				score += 1;
		}

		return score;
	}

	private AutocompleteItem<object> ToResultItem(AutocompleteItem<T> item, Func<T, object> convert) => new()
	{
		Value = convert != null ? convert(item.Value) : Convert(item.Value),
		Title = item.Title,
		Subtitle = item.Subtitle,
		IsAvailable = item.IsAvailable,
		Comment = item.Comment,
		RelevanceScore = item.RelevanceScore
	};

	private static string[] SplitTerm(string term)
		=> term.Split(new[] { ' ', ',', '.' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.ToLowerInvariant()).ToArray();

	private static bool Matches(AutocompleteItem<T> item, string[] words)
	{
		var text = $"{item.Title} {item.Subtitle}".ToLowerInvariant();
		return words.All(w => text.Contains(w, StringComparison.Ordinal));
	}
}
