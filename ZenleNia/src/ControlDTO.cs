/*
 * Base for all control descriptors; Type is set from the runtime class name at construction.
 */
namespace ZenleNia;

public abstract class ControlDTO
{
    public string Type { get; set; }

    public bool Required { get; set; } = false;
    public string FieldName { get; set; }

    protected ControlDTO()
    {
        string typeName = GetType().Name;
        // Cuts the generic arity suffix, so "ValueAutocompleteControlDTO`1" becomes
        // "ValueAutocompleteControlDTO".
        int genericCharPosition = typeName.IndexOf('`');
        Type = genericCharPosition > 0 ? typeName.Substring(0, genericCharPosition) : typeName;
    }
}
