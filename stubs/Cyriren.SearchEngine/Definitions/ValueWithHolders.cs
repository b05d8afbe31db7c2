// Stand-in for Cyriren.SearchEngine: one token value together with the holders who may see it.
namespace Cyriren.SearchEngine;

public class ValueWithHolders<T>
{
    public T Value { get; set; }

    /// <summary>Null is read as <see cref="HoldersList.Any"/>.</summary>
    public HoldersList Holders { get; set; }
}
