namespace Demands.Core.Data.Interfaces;

/// <summary>
/// Counters behind document and registration numbers.
/// </summary>
public interface IDocumentNumberDataService
{
    /// <summary>The next number of the counter named by the prefix.</summary>
    int ReserveNumber(string prefix);
    /// <summary>
    /// The next registration number of the context for the date, skipping the given count of numbers;
    /// null when none can be reserved.
    /// </summary>
    int? ReserveRegistrationNumber(string context, DateTime date, int skipCount = 0);
    int? GetLastRegistrationNumber(string context, DateTime date);
    /// <summary>Moves the counter of the context to the new value; false when that is not possible.</summary>
    bool TrySetNumberByContext(string context, DateTime date, int newMaxValue);
}
