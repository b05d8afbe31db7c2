namespace Demands.Request;

/// <summary>
/// A request that only reads.
/// </summary>
public interface IQueryDTO : IRequestDTO
{
}
