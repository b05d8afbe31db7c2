namespace Demands.Core.Data.DTO;

/// <summary>
/// A data object with its own identity; change handlers find the stored record by Id.
/// </summary>
public abstract class EntityDataDTO : DataDTO
{
    public Guid Id { get; set; }
}
