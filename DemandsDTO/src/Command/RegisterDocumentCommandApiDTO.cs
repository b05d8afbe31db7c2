namespace Demands.DTO.Command;

/// <summary>
/// Registers the document (gives it a number); with <see cref="CreateCommand"/> the document is
/// created (and its card filled) first, in the same transaction.
/// </summary>
public class RegisterDocumentCommandApiDTO : SaveBaseDocumentCommandApiDTO
{
    public CreateDemandCommandApiDTO CreateCommand { get; set; }
}
