namespace Demands.Core;

/// <summary>
/// Service locator for code the container does not build (converters, static helpers). The web application
/// sets both functions at start; they resolve from the current request's or job's scope, else from the root.
/// </summary>
public static class Service
{
    public static Func<Type, object> GetInstance { get; set; }

    public static Func<Type, IEnumerable<object>> GetInstances { get; set; }
}

/// <summary>
/// Typed access to <see cref="Service"/>.
/// </summary>
public static class Service<T>
{
    /// <summary>The registered service of type <typeparamref name="T"/>, or null when there is none.</summary>
    public static T GetInstance()
    {
        var getInstance = Service.GetInstance
            ?? throw new InvalidOperationException("Service locator is not initialized.");
        return (T)getInstance(typeof(T));
    }

    /// <summary>Every registered service of type <typeparamref name="T"/>, in registration order.</summary>
    public static IEnumerable<T> GetAllInstances()
    {
        var getInstances = Service.GetInstances
            ?? throw new InvalidOperationException("Service locator is not initialized.");
        return (getInstances(typeof(T)) ?? Enumerable.Empty<object>()).Cast<T>();
    }
}
