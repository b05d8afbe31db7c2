/*
 * Adds an IServiceProvider extension that resolves the registered DemandsConfiguration;
 * GetRequiredService throws when none is registered rather than returning null.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Core;

public static class ServiceProviderExtensions
{
    /// <summary>The registered <see cref="DemandsConfiguration"/>.</summary>
    public static DemandsConfiguration GetConfig(this IServiceProvider self) => self.GetRequiredService<DemandsConfiguration>();
}
