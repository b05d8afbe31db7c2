using Demands.Core.Data.DTO.Changes;

namespace Demands.Core.Data.Interfaces;

/// <summary>
/// Writes queued changes to storage.
/// </summary>
public interface IChangeDataService
{
    /// <summary>
    /// Applies the changes in one transaction at the given isolation level and runs the after-save
    /// steps once it has committed.
    /// </summary>
    Task Save(ChangeList changes, SaveIsolationLevel isolationLevel = SaveIsolationLevel.Serializable);
}
