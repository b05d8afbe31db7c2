// Stands in for Solo.Toolbox (Solo.Toolbox.Extensions), the maker's utility library, which no package registry serves.
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Solo.Toolbox.Chains;
using Solo.Toolbox.Configurations;

namespace Solo.Toolbox.Extensions;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Binds <typeparamref name="T"/> from its configuration section once and registers that instance as a
    /// singleton of <typeparamref name="T"/> (and as <see cref="ICustomConfiguration"/> when it is one).
    /// The result chains on as the service collection and converts to the bound object.
    /// </summary>
    public static ConfiguredServiceCollection<T> AddConfiguration<T>(this IServiceCollection self, IConfiguration configuration)
        where T : class, new()
    {
        ArgumentNullException.ThrowIfNull(self);
        var value = CustomConfigurationBinder.Bind<T>(configuration);

        self.AddSingleton(value);
        if (value is ICustomConfiguration custom)
            self.AddSingleton(custom);

        return new ConfiguredServiceCollection<T>(self, value);
    }

    /// <summary>
    /// Registers, as singletons of <typeparamref name="TService"/>, every concrete class of the assembly that
    /// implements or derives from it.
    /// </summary>
    public static IServiceCollection AddSingleton<TService>(this IServiceCollection self, Assembly assembly)
        where TService : class
    {
        ArgumentNullException.ThrowIfNull(assembly);
        foreach (var type in ConcreteTypes(assembly).Where(x => typeof(TService).IsAssignableFrom(x)))
            self.AddSingleton(typeof(TService), type);
        return self;
    }

    /// <summary>
    /// Finds in the assembly every chain: an interface derived from <see cref="IChainStep"/>. Its concrete
    /// implementations are registered as singleton steps, and <see cref="IChainRunner{TStep}"/> is registered
    /// with the assembly's own <see cref="ChainRunner{TStep}"/> subclass when there is one, else with
    /// <see cref="ChainRunner{TStep}"/> itself.
    /// </summary>
    public static IServiceCollection AddChains(this IServiceCollection self, Assembly assembly)
    {
        ArgumentNullException.ThrowIfNull(assembly);
        var types = ConcreteTypes(assembly).ToList();
        var chains = SafeGetTypes(assembly)
            .Where(x => x.IsInterface && x != typeof(IChainStep) && typeof(IChainStep).IsAssignableFrom(x) && !x.IsGenericTypeDefinition);

        foreach (var chain in chains)
        {
            // An assembly scanned twice registers each step once.
            foreach (var step in types.Where(x => chain.IsAssignableFrom(x)))
                self.TryAddEnumerable(ServiceDescriptor.Singleton(chain, step));

            var runnerInterface = typeof(IChainRunner<>).MakeGenericType(chain);
            var runner = types.FirstOrDefault(x => runnerInterface.IsAssignableFrom(x))
                         ?? typeof(ChainRunner<>).MakeGenericType(chain);
            self.TryAddSingleton(runnerInterface, runner);
        }

        return self;
    }

    private static IEnumerable<Type> ConcreteTypes(Assembly assembly) =>
        SafeGetTypes(assembly).Where(x => x.IsClass && !x.IsAbstract && !x.IsGenericTypeDefinition);

    private static IEnumerable<Type> SafeGetTypes(Assembly assembly)
    {
        try
        {
            return assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            return e.Types.Where(x => x != null);
        }
    }
}
