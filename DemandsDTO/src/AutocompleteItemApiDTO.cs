namespace Demands.DTO;

/// <summary>
/// One found value. An unavailable item is still listed, with Comment telling why it cannot be
/// chosen.
/// </summary>
public class AutocompleteItemApiDTO<T> : ApiDTO
{
    public T Value { get; set; }

    public string Comment { get; set; }

    public bool IsAvailable { get; set; } = true;
}
