namespace Demands.Services.Exceptions;

/// <summary>
/// The document does not exist or was deleted; a <see cref="NotFoundException"/>, so answered with 404.
/// </summary>
public class DocumentNotFoundException : NotFoundException
{
    public DocumentNotFoundException() : base("Документ не найден")
    {
    }
}
