namespace Demands.DTO.Command;

/// <summary>
/// Saves (files) a finished document.
/// </summary>
public class SaveDocumentCommandApiDTO : SaveBaseDocumentCommandApiDTO
{
}
