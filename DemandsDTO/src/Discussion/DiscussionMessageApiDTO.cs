namespace Demands.DTO.Discussion;

/// <summary>
/// A message of a document's discussion.
/// </summary>
public class DiscussionMessageApiDTO : ApiDTO
{
    public Guid DocumentId { get; set; }

    public string Text { get; set; }
}
