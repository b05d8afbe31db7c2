using Demands.Core.Model.Search;

namespace Demands.Core.Data.DTO.Search;

/// <summary>A stored search token; it can be checked as a token as it is.</summary>
public class TokenDataDTO : DataDTO, IToken
{
    /// <summary>The value id the search engine generated for the token.</summary>
    public long Id { get; set; }
    /// <summary>The token definition by name.</summary>
    public string Definition { get; set; }
    public bool IsNegative { get; set; }
    public string Text { get; set; }
}
