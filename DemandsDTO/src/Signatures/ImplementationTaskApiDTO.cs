namespace Demands.DTO.Signatures;

/// <summary>
/// A task of a document to implement.
/// </summary>
public class ImplementationTaskApiDTO : ApiDTO
{
}
