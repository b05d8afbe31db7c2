// Stands in for Solo.Toolbox (Solo.Toolbox.Chains), the maker's utility library, which no package registry serves.
namespace Solo.Toolbox.Chains;

/// <summary>
/// Runs the steps of one chain in order.
/// </summary>
public interface IChainRunner<TStep> where TStep : IChainStep
{
    /// <summary>Runs the steps one after another until <paramref name="run"/> returns false.</summary>
    void RunAllSteps(Func<TStep, bool> run);

    /// <summary>Runs the steps one after another, each after the previous one finished.</summary>
    Task RunAllSteps(Func<TStep, Task> run);
}
