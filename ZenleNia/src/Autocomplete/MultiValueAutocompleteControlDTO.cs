/*
 * Multi-value autocomplete control that adds no members, but its own class name becomes its Type
 * string.
 */
namespace ZenleNia.Autocomplete;

public class MultiValueAutocompleteControlDTO<TData> : ValueAutocompleteControlDTO<TData>
    where TData : new() { }
