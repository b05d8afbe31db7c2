// Stands in for Solo.Toolbox (Solo.Toolbox.Chains), the maker's utility library, which no package registry serves.
namespace Solo.Toolbox.Chains;

/// <summary>
/// Keeps the steps in the order supplied, except that a step is moved after every step it depends on.
/// </summary>
public class ChainRunner<TStep> : IChainRunner<TStep> where TStep : IChainStep
{
    private readonly IReadOnlyList<TStep> _steps;

    public ChainRunner(IEnumerable<TStep> steps)
    {
        _steps = Order((steps ?? Enumerable.Empty<TStep>()).ToList());
    }

    public void RunAllSteps(Func<TStep, bool> run)
    {
        ArgumentNullException.ThrowIfNull(run);
        foreach (var step in _steps)
        {
            if (!run(step))
                break;
        }
    }

    public async Task RunAllSteps(Func<TStep, Task> run)
    {
        ArgumentNullException.ThrowIfNull(run);
        foreach (var step in _steps)
            await run(step);
    }

    private static IReadOnlyList<TStep> Order(List<TStep> steps)
    {
        var result = new List<TStep>(steps.Count);
        var placed = new HashSet<int>();
        var visiting = new HashSet<int>();

        void Place(int index)
        {
            if (placed.Contains(index))
                return;
            if (!visiting.Add(index))
                throw new InvalidOperationException($"Chain steps depend on each other in a cycle ({steps[index].GetType().Name}).");

            for (var other = 0; other < steps.Count; other++)
            {
                if (other != index && steps[index].IsDependentOn(steps[other]))
                    Place(other);
            }

            visiting.Remove(index);
            placed.Add(index);
            result.Add(steps[index]);
        }

        for (var i = 0; i < steps.Count; i++)
            Place(i);

        return result;
    }
}
