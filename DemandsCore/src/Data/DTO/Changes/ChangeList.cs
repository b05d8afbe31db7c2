namespace Demands.Core.Data.DTO.Changes;

/// <summary>
/// Changes applied together, in the order they were queued, inside one database transaction.
/// </summary>
public class ChangeList : List<IChange>
{
    public ChangeList()
    {
    }

    public ChangeList(IEnumerable<IChange> changes) : base(changes)
    {
    }
}
