using Demands.Core.Model;

namespace Demands.Application.Autocompletes;

/// <summary>
/// An autocomplete over identified values: IdsToRemove are never offered, IdsToFilter (when
/// given) limits the offer, and GetFilteredItems fetches given values again (e.g. to label values
/// already chosen).
/// </summary>
public abstract class EntityAutocompleteQuery<T> : AutocompleteQuery<T>
{
	public List<Guid> IdsToRemove { get; set; } = new();

	public List<Guid> IdsToFilter { get; set; }

	public async Task<AutocompleteQueryResult> GetFilteredItems(List<Guid> ids, Func<T, object> convert = null, CancellationToken ct = default)
	{
		await InitializeAsync();
		var wanted = ids?.ToHashSet() ?? new HashSet<Guid>();
		var items = (await GetItemsByIdsAsync(wanted, ct)).ToList();
		await SetUnavailableAsync(items);
		return new AutocompleteQueryResult
		{
			Items = items.Select(x => (object)new AutocompleteItem<object>
			{
				Value = convert != null ? convert(x.Value) : Convert(x.Value),
				Title = x.Title,
				Subtitle = x.Subtitle,
				IsAvailable = x.IsAvailable,
				Comment = x.Comment,
				RelevanceScore = x.RelevanceScore
			}).ToList()
		};
	}

	protected sealed override IEnumerable<AutocompleteItem<T>> ApplyTerm(IEnumerable<AutocompleteItem<T>> query) => ApplyTermToEntity(query);

	protected virtual IEnumerable<AutocompleteItem<T>> ApplyTermToEntity(IEnumerable<AutocompleteItem<T>> query) => base.ApplyTerm(query);

	protected override IEnumerable<AutocompleteItem<T>> Filter(IEnumerable<AutocompleteItem<T>> query)
	{
		var removed = IdsToRemove?.ToHashSet() ?? new HashSet<Guid>();
		var filter = IdsToFilter?.ToHashSet();
		return base.Filter(query).Where(x =>
		{
			var id = GetId(x.Value);
			if (id.HasValue && removed.Contains(id.Value))
				return false;
			return filter == null || (id.HasValue && filter.Contains(id.Value));
		});
	}

	/// <summary>The values with the given ids; by default found among the source items.</summary>
	protected virtual async Task<IEnumerable<AutocompleteItem<T>>> GetItemsByIdsAsync(IReadOnlySet<Guid> ids, CancellationToken ct)
		=> (await GetSourceItemsAsync(ct)).Where(x => GetId(x.Value) is { } id && ids.Contains(id));

	/// <summary>The id of a value; entities are identified by their Id.</summary>
	protected virtual Guid? GetId(T value) => (value as Entity)?.Id;
}
