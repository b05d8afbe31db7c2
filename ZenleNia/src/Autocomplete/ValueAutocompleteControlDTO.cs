/*
 * Single-value autocomplete control that carries a label, a placeholder and a typed HTTP request
 * description.
 */
using ZenleNia.Requests;

namespace ZenleNia.Autocomplete;

public class ValueAutocompleteControlDTO<TData> : ControlDTO,
    IAutocompleteOptions<TData> where TData : new()
{
    public string Label { get; set; }
    public string Placeholder { get; set; }
    public HttpRequest<TData> Request { get; set; }

    public ValueAutocompleteControlDTO()
    {
        // Created up front so callers can set Url and Method without a null check.
        Request = new HttpRequest<TData>();
    }
}
