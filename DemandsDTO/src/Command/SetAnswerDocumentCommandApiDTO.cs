namespace Demands.DTO.Command;

/// <summary>
/// Links the request (the command's document) with the document that answers it.
/// </summary>
public class SetAnswerDocumentCommandApiDTO : DocumentCommandApiDTO
{
    public Guid AnswerDocumentId { get; set; }
}
