namespace Demands.Core.Data.DTO.Changes;

/// <summary>
/// A change queued in the current business transaction; the change handler of its kind applies it
/// when the changes are saved.
/// </summary>
public interface IChange
{

}
