namespace Demands.DTO.Command;

/// <summary>
/// Common part of the commands that file a finished document (save, register).
/// </summary>
public abstract class SaveBaseDocumentCommandApiDTO : DocumentCommandApiDTO
{
}
