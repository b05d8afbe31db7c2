using Demands.Request;

namespace Demands.Application.Autocompletes;

/// <summary>
/// An autocomplete search the clients send by its type name (the "type" of the body); the
/// instance comes from the container and is filled from the body, then run.
/// </summary>
public interface IAutocompleteQuery : IRequestDTO
{
	Task<AutocompleteQueryResult> Execute(CancellationToken ct);
}
