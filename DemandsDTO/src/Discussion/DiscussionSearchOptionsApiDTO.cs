namespace Demands.DTO.Discussion;

/// <summary>
/// A page of a document's discussion messages, those containing Term when it is given.
/// </summary>
public class DiscussionSearchOptionsApiDTO : ApiDTO
{
    public Guid DocumentId { get; set; }

    public string Term { get; set; }

    public int Skip { get; set; }

    /// <summary>The page size; 0 gives all the messages after Skip.</summary>
    public int Count { get; set; }
}
