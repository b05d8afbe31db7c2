namespace Demands.DTO;

/// <summary>
/// Base of the public API's data objects.
/// </summary>
public abstract class ApiDTO
{
}
