namespace Demands.DTO.Search;

/// <summary>
/// A search token: a definition and the text searched for it.
/// </summary>
public class TokenApiDTO : ApiDTO
{
    public long Id { get; set; }

    public TokenDefinitionApiDTO Definition { get; set; }

    public bool IsNegative { get; set; }

    public string Text { get; set; }

    /// <summary>Not filled by the server.</summary>
    public string Identity { get; set; }

    /// <summary>Not filled by the server.</summary>
    public string Value { get; set; }
}
