/*
 * Converts each saved search to its data form and queues it in the current change list, so nothing
 * reaches storage until ChangeStorage saves the transaction.
 */
using Demands.Core.Data.Extensions;
using Demands.Core.Model.Search;

namespace Demands.Core.Data.API;

/// <summary>Queues changes of saved searches; a removed search is only marked deleted.</summary>
public static class SearchQueryStorage
{
    public static void Create(SearchQuery searchQuery)
    {
        ArgumentNullException.ThrowIfNull(searchQuery);
        // Queued as an add, unlike Update, which adds or updates the stored record.
        ChangeStorage.Create(searchQuery.ToDataDTO());
    }

    public static void Update(SearchQuery searchQuery)
    {
        ArgumentNullException.ThrowIfNull(searchQuery);
        ChangeStorage.Update(searchQuery.ToDataDTO());
    }

    public static void Delete(SearchQuery searchQuery)
    {
        ArgumentNullException.ThrowIfNull(searchQuery);
        ChangeStorage.Delete(searchQuery.ToDataDTO());
    }
}
