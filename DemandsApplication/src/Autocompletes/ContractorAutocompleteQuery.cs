using Demands.Core;
using Demands.Core.Model.Contractors;
using Demands.Services;

namespace Demands.Application.Autocompletes;

/// <summary>Searches the contractors catalog by name or taxpayer number.</summary>
public class ContractorAutocompleteQuery : EntityAutocompleteQuery<Contractor>
{
	private ICatalogService<Contractor> Contractors => Service<ICatalogService<Contractor>>.GetInstance();

	protected override async Task<List<AutocompleteItem<Contractor>>> GetSourceItemsAsync(CancellationToken ct)
	{
		var take = (Count > 0 ? Count : PresetCount) + 1;
		return (await Contractors.SearchAsync(Term ?? string.Empty, take, ct))
			.Select(x => new AutocompleteItem<Contractor>(x)
			{
				Title = x.Name,
				Subtitle = x.TaxpayerIdentificationNumber
			})
			.ToList();
	}

	/// <summary>The catalog has already matched the term (also by taxpayer number).</summary>
	protected override IEnumerable<AutocompleteItem<Contractor>> ApplyTermToEntity(IEnumerable<AutocompleteItem<Contractor>> query) => query;

	protected override Guid? GetId(Contractor value) => value.Id;
}
