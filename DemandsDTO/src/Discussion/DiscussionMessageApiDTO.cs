namespace Demands.DTO.Discussion;

/// <summary>
/// A message of a document's discussion.
/// </summary>
public class DiscussionMessageApiDTO : ApiDTO
{
    public string Text { get; set; }
}
