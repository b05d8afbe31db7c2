namespace Demands.DTO.Command;

/// <summary>
/// Links the answer (the command's document) with the request it answers.
/// </summary>
public class SetRequestDocumentCommandApiDTO : DocumentCommandApiDTO
{
    public Guid RequestDocumentId { get; set; }
}
