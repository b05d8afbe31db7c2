using System.Collections.Concurrent;

namespace Demands.Common;

/// <summary>
/// Named values that follow the current logical call, including across awaits (like the .NET Framework call context).
/// A value set in a call is seen by the calls it makes, not by the calls that made it.
/// </summary>
public static class CallContext
{
    private static readonly ConcurrentDictionary<string, AsyncLocal<object>> Slots = new();

    public static void SetData(string name, object data) => Slots.GetOrAdd(name, _ => new AsyncLocal<object>()).Value = data;

    public static object GetData(string name) => Slots.TryGetValue(name, out var slot) ? slot.Value : null;

    /// <summary>Clears the value of the name in the current call.</summary>
    public static void FreeNamedDataSlot(string name)
    {
        if (Slots.TryGetValue(name, out var slot))
            slot.Value = null;
    }
}
