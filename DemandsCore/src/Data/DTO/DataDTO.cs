namespace Demands.Core.Data.DTO;

/// <summary>
/// Base of the data-layer objects: plain serializable shapes that storage reads and writes and the
/// data converters map to and from the domain model.
/// </summary>
public abstract class DataDTO
{

}
