// Stands in for Solo.Toolbox (Solo.Toolbox.Chains), the maker's utility library, which no package registry serves.
namespace Solo.Toolbox.Chains;

/// <summary>
/// One step of a chain. A step that depends on another runs after it.
/// </summary>
public interface IChainStep
{
    bool IsDependentOn(IChainStep step);
}
