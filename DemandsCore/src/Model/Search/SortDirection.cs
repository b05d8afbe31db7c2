namespace Demands.Core.Model.Search;

public enum SortDirection
{
    Ascending,
    Descending,

    /// <summary>Short name of <see cref="Ascending"/>.</summary>
    Asc = Ascending,
}
