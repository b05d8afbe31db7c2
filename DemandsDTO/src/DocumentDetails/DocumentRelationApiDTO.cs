namespace Demands.DTO.DocumentDetails;

/// <summary>
/// A document this one is related to.
/// </summary>
public class DocumentRelationApiDTO : ApiDTO
{
}
