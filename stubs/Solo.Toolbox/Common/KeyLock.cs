// Stands in for Solo.Toolbox (Solo.Toolbox.Common), the maker's utility library, which no package registry serves.
namespace Solo.Toolbox.Common;

/// <summary>
/// An asynchronous lock per key: work on one key waits for the holder of that key, work on other keys does not.
/// Every <see cref="EnterLock"/> must be matched by one <see cref="ExitLock"/> with the same key.
/// </summary>
public class KeyLock<TKey>
{
    private readonly Dictionary<TKey, Entry> _entries = new();

    public async Task EnterLock(TKey key, CancellationToken ct = default)
    {
        Entry entry;
        lock (_entries)
        {
            if (!_entries.TryGetValue(key, out entry))
            {
                entry = new Entry();
                _entries.Add(key, entry);
            }

            entry.Users++;
        }

        try
        {
            await entry.Semaphore.WaitAsync(ct);
        }
        catch
        {
            Release(key, entry, releaseSemaphore: false);
            throw;
        }
    }

    public void ExitLock(TKey key)
    {
        Entry entry;
        lock (_entries)
        {
            if (!_entries.TryGetValue(key, out entry))
                throw new InvalidOperationException($"The lock for key '{key}' is not held.");
        }

        Release(key, entry, releaseSemaphore: true);
    }

    private void Release(TKey key, Entry entry, bool releaseSemaphore)
    {
        lock (_entries)
        {
            if (releaseSemaphore)
                entry.Semaphore.Release();

            // The entry is dropped when nobody holds or waits for the key any more.
            if (--entry.Users == 0)
                _entries.Remove(key);
        }
    }

    private sealed class Entry
    {
        public readonly SemaphoreSlim Semaphore = new(1, 1);
        public int Users;
    }
}
