namespace Demands.Core.Model;

/// <summary>One handwritten mark layer of a scratch list: on an attachment, or on the resolution sheet.</summary>
public class Scratch
{
    public Guid Id { get; set; } = Guid.NewGuid();

    public ScratchTarget Target { get; set; }

    /// <summary>
    /// For <see cref="ScratchTarget.Attachment"/> the marked attachment; for a resolution the
    /// attachment holding the drawn marks.
    /// </summary>
    public Attachment Attachment { get; set; }
}
