namespace Demands.Core;

/// <summary>
/// Values kept for one business transaction: the current web request or background job.
/// </summary>
public interface IBusinessTransactionContext
{
    T GetOrDefault<T>(string key);

    bool Has(string key);

    void Set<T>(string key, T value);
}
