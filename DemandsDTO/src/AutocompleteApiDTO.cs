namespace Demands.DTO;

/// <summary>
/// A search of values to choose from by the text typed so far.
/// </summary>
public class AutocompleteApiDTO : ApiDTO
{
    public string Term { get; set; }
}
