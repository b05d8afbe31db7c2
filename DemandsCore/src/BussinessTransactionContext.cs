using Demands.Core.Model;

namespace Demands.Core;

/// <summary>
/// Static access to the <see cref="IBusinessTransactionContext"/> of the current request or job.
/// </summary>
public static class BussinessTransactionContext
{
    private const string ClientApplicationKey = "BussinessTransactionContext_ClientApplication";

    private static IBusinessTransactionContext Current =>
        Service<IBusinessTransactionContext>.GetInstance()
        ?? throw new InvalidOperationException("No business transaction context is registered.");

    /// <summary>Starts the transaction for requests or jobs of the given client application.</summary>
    public static void Initialize(WellKnownApplication application) => Current.Set(ClientApplicationKey, application);

    /// <summary>The client application of the transaction; <see cref="WellKnownApplication.Main"/> when not initialized.</summary>
    public static WellKnownApplication ClientApplication => Current.GetOrDefault<WellKnownApplication>(ClientApplicationKey);

    /// <summary>The value kept under the key; the given value is kept and returned when there is none yet.</summary>
    public static T GetOrAdd<T>(string key, T value)
    {
        var context = Current;
        if (context.Has(key))
            return context.GetOrDefault<T>(key);

        context.Set(key, value);
        return value;
    }
}
