namespace Demands.Core.Model.Commands.Documents;

/// <summary>
/// Saves the user's handwritten marks (scratches) on the document as a scratch list: which
/// scratches there are and which attachment each one is drawn on.
/// </summary>
public class SetScratchListDocumentCommand : DocumentCommand
{
    /// <summary>One handwritten mark of the list.</summary>
    public class Scratch
    {
        public Guid Id { get; set; }

        /// <summary>The attachment the mark is drawn on; null for a mark on the document itself.</summary>
        public Guid? AttachmentId { get; set; }
    }

    public SetScratchListDocumentCommand()
    {
        Scratches = new List<Scratch>();
    }

    /// <summary>Id of the scratch list being saved.</summary>
    public Guid ListId { get; set; }

    public List<Scratch> Scratches { get; set; }
}
