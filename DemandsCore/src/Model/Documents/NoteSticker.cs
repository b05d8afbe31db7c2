using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Documents;

/// <summary>
/// The note pinned on a document for one receiver: what the last relevant step of its history was,
/// who made it and when. Parameters holds the step's details as text with placeholders that the
/// comment formatter fills in for display.
/// </summary>
public class NoteSticker
{
    public DateTime Date { get; set; }

    public Employee Author { get; set; }

    public string Text { get; set; }

    public string Parameters { get; set; }
}
