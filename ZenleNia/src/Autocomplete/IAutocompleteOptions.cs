/*
 * Contract for autocomplete controls: a label, a placeholder and the request that fetches options.
 */
using ZenleNia.Requests;

namespace ZenleNia.Autocomplete;


public interface IAutocompleteOptions<TData> where TData : new()
{
    string Label { get; set; }
    string Placeholder { get; set; }
    HttpRequest<TData> Request { get; set; }

}
