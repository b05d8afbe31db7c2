namespace Demands.DTO.Search;

/// <summary>
/// A kind of search token.
/// </summary>
public class TokenDefinitionApiDTO : ApiDTO
{
    public string Name { get; set; }
}
