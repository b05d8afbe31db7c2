namespace Demands.DTO.Command;

/// <summary>
/// Saves changes of a document's card (the API form of the edit command).
/// </summary>
public class EditDemandCommandApiDTO : EditBaseDemandCommandApiDTO
{
    /// <summary>The card as the command that creates the document (a blank of a new document).</summary>
    public CreateDemandCommandApiDTO ToCreateApiDTO() => CopyTo<CreateDemandCommandApiDTO>();
}
