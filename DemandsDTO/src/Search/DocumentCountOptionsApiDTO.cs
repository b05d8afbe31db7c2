namespace Demands.DTO.Search;

/// <summary>
/// How many documents the tokens find, within a tab of the profile's sections when TabId is given.
/// </summary>
public class DocumentCountOptionsApiDTO : ApiDTO
{
    public Guid? TabId { get; set; }

    public List<TokenApiDTO> Tokens { get; set; } = new();
}
