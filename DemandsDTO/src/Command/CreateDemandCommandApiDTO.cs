namespace Demands.DTO.Command;

/// <summary>
/// Creates a document of <see cref="EditBaseDemandCommandApiDTO.DocumentType"/> with the
/// identifier <see cref="DocumentCommandApiDTO.DocumentId"/> (which no document may have yet) and
/// fills its card. The blank comes from the server for a document type.
/// </summary>
public class CreateDemandCommandApiDTO : EditBaseDemandCommandApiDTO
{
    /// <summary>The card as the edit command run on the document once it is created.</summary>
    public EditDemandCommandApiDTO ToEditApiDTO() => CopyTo<EditDemandCommandApiDTO>();
}
