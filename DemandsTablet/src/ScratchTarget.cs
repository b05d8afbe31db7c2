namespace Demands.Tablet
{
    /// <summary>
    /// Кому направлена резолюция: the resolution sheet of the document or one of its attachments.
    /// Kept in Demands.Tablet rather than Demands.Tablet.DTO.Document so that server code importing
    /// both that namespace and the model's own ScratchTarget stays unambiguous.
    /// </summary>
    public enum ScratchTarget
    {
        Resolution,
        Attachment
    }
}
