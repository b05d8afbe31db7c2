namespace Demands.DTO.Search;

/// <summary>
/// Tokens matching a term, the tokens already chosen narrowing the search.
/// </summary>
public class TokenSearchOptionsApiDTO : ApiDTO
{
    public string Term { get; set; }

    public List<TokenApiDTO> SelectedTokens { get; set; } = new();
}
