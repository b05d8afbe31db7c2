using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Interfaces;

namespace Demands.Core.Data.API;

/// <summary>
/// The changes queued by the current business transaction (a web request or a background job).
/// Changes are only queued here; saving them applies them all in one database transaction.
/// A nested list (<see cref="NewNestedList"/>) collects the changes of an inner transaction, such
/// as one document command, and is saved on its own by <see cref="SaveNestedListChanges"/>.
/// </summary>
public static class ChangeStorage
{
    private const string ListsKey = "Demands.Core.Data.API.ChangeStorage.Lists";

    private static IChangeDataService ChangeDataService => Service<IChangeDataService>.GetInstance();
    private static IDocumentDataService DocumentDataService => Service<IDocumentDataService>.GetInstance();

    /// <summary>The lists of the transaction; the outermost at the bottom, never empty.</summary>
    private static Stack<ChangeList> Lists
    {
        get
        {
            var lists = BussinessTransactionContext.GetOrAdd(ListsKey, new Stack<ChangeList>());
            if (lists.Count == 0)
                lists.Push(new ChangeList());
            return lists;
        }
    }

    /// <summary>The list changes are queued to: the innermost one.</summary>
    internal static ChangeList Current => Lists.Peek();

    public static void Add(IChange change)
    {
        ArgumentNullException.ThrowIfNull(change);
        Current.Add(change);
    }

    /// <summary>Adds or updates the stored record of the data object.</summary>
    public static void Update<TDataDTO>(TDataDTO dataDTO) where TDataDTO : EntityDataDTO
    {
        ArgumentNullException.ThrowIfNull(dataDTO);
        Add(new EntityChange<TDataDTO>(ChangeType.Update, dataDTO));
    }

    /// <summary>Removes the stored record of the data object.</summary>
    public static void Delete<TDataDTO>(TDataDTO dataDTO) where TDataDTO : EntityDataDTO
    {
        ArgumentNullException.ThrowIfNull(dataDTO);
        Add(new EntityChange<TDataDTO>(ChangeType.Remove, dataDTO));
    }

    internal static void Create<TDataDTO>(TDataDTO dataDTO) where TDataDTO : EntityDataDTO
    {
        ArgumentNullException.ThrowIfNull(dataDTO);
        Add(new EntityChange<TDataDTO>(ChangeType.Add, dataDTO));
    }

    /// <summary>Starts a nested list; changes queued from now on go to it until it is saved.</summary>
    public static void NewNestedList()
    {
        Lists.Push(new ChangeList());
    }

    /// <summary>Saves the changes of the innermost nested list and returns to the list around it.</summary>
    public static async Task SaveNestedListChanges()
    {
        var lists = Lists;
        if (lists.Count < 2)
            throw new InvalidOperationException("There is no nested change list to save.");

        // Popped before saving, so a failed save does not leave its changes queued for the outer
        // transaction.
        var changes = lists.Pop();
        await Save(changes, SaveIsolationLevel.Serializable);
    }

    /// <summary>Saves the changes queued to the current list and empties it.</summary>
    public static async Task SaveChanges(SaveIsolationLevel isolationLevel = SaveIsolationLevel.Serializable)
    {
        var current = Current;
        var changes = new ChangeList(current);
        // Emptied before saving: a failed save must not be applied again by a later save of the
        // same transaction.
        current.Clear();
        await Save(changes, isolationLevel);
    }

    public static Task SaveChangesAsync() => SaveChanges();

    private static async Task Save(ChangeList changes, SaveIsolationLevel isolationLevel)
    {
        await PrepareDocumentChanges(changes);
        if (changes.Count == 0)
            return;

        await ChangeDataService.Save(changes, ToSupportedLevel(isolationLevel));
    }

    /// <summary>
    /// Drops document saves that never got a changed document (the command failed before it was
    /// stored) and tells new documents from stored ones by looking for the stored document (an
    /// original snapshot does not tell: a document created and edited in one transaction has one).
    /// </summary>
    private static async Task PrepareDocumentChanges(ChangeList changes)
    {
        changes.RemoveAll(x => x is SaveDocumentChange { ChangedDocument: null });

        foreach (var change in changes.OfType<SaveDocumentChange>())
        {
            // The number lookup is the cheap check; without a number the document itself is looked for.
            var number = change.ChangedDocument.Number;
            change.IsNew = string.IsNullOrEmpty(number)
                ? await DocumentDataService.Get(change.DocumentId) == null
                : await DocumentDataService.GetIdByNumber(number) != change.DocumentId;
        }
    }

    /// <summary>
    /// The change data service runs at read committed (Default) or serializable. Weaker levels
    /// are raised to read committed, repeatable read and snapshot to serializable, so no save runs
    /// with less isolation than asked for.
    /// </summary>
    private static SaveIsolationLevel ToSupportedLevel(SaveIsolationLevel isolationLevel) => isolationLevel switch
    {
        SaveIsolationLevel.Default
            or SaveIsolationLevel.ReadUncommitted
            or SaveIsolationLevel.ReadCommitted
            or SaveIsolationLevel.ReadCommittedRetryable => SaveIsolationLevel.Default,
        SaveIsolationLevel.RepeatableRead
            or SaveIsolationLevel.Snapshot
            or SaveIsolationLevel.Serializable => SaveIsolationLevel.Serializable,
        _ => throw new ArgumentOutOfRangeException(nameof(isolationLevel))
    };
}
