using Demands.Services;
using Demands.Core.Model.Documents;
using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Components;

/// <summary>
/// The implementation counterparts of the approvement time values, and the approvement state date.
/// </summary>
public partial class DocumentPropertiesComponentDefinition
{
    /// <summary>Keeps only the latest implementation delegation time per holder.</summary>
    private List<ValueWithHolders<DateTime>> GetLastImplementationDelegationTimeValues(Document document)
        => LatestPerHolder(_documentMiscService.GetLastImplementationDelegationTimeValues(document));

    /// <summary>Keeps only the latest implementation time per holder.</summary>
    private List<ValueWithHolders<DateTime>> GetLastImplementationTimeValues(Document document)
        => LatestPerHolder(_documentMiscService.GetLastImplementationTimeValues(document));

    /// <summary>Keeps only the latest time the implementation reached each holder.</summary>
    private List<ValueWithHolders<DateTime>> GetLastImplementationDeliveryTimeValues(Document document)
        => LatestPerHolder(_documentMiscService.GetLastImplementationDeliveryTimeValues(document));

    private static List<ValueWithHolders<DateTime>> LatestPerHolder(IEnumerable<HolderDateTime> values)
        => values
            .GroupBy(x => x.Holder)
            .Select(x => new ValueWithHolders<DateTime> { Value = x.MaxBy(s => s.DateTime).DateTime, Holders = x.Key })
            .ToList();

    /// <summary>
    /// When the approvement last changed state: the time of the latest decision (signature) on a
    /// started approvement slot, or null while nobody has decided.
    /// </summary>
    private DateTime? GetApprovementStateDate(Document document)
    {
        return document.StartedApprovement()
            .Where(x => x.Signature != null)
            .Select(x => (DateTime?)x.Signature.Time)
            .Max();
    }
}
