namespace Demands.DTO.Search;

/// <summary>
/// A page of documents found by tokens, within a tab of the profile's sections when TabId is given
/// (the tab's tokens and sort order then apply too).
/// </summary>
public class DocumentSearchOptionsApiDTO : ApiDTO
{
    public Guid? TabId { get; set; }

    public List<TokenApiDTO> Tokens { get; set; } = new();

    public int Skip { get; set; }

    /// <summary>The page size.</summary>
    public int Count { get; set; } = 20;
}
