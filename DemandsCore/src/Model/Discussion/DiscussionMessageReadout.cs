using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Discussion;

/// <summary>A mark that a profile has read a discussion message.</summary>
public class DiscussionMessageReadout
{
    public DiscussionMessageReadout()
    {
        Id = Guid.NewGuid();
    }

    public Guid Id { get; set; }

    public Profile ReaderProfile { get; set; }

    public DateTime ReadDate { get; set; }

    public DiscussionMessage Message { get; set; }
}
