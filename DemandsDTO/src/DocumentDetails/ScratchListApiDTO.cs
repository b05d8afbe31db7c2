namespace Demands.DTO.DocumentDetails;

/// <summary>
/// A list of remarks made by one employee.
/// </summary>
public class ScratchListApiDTO : ApiDTO
{
}
