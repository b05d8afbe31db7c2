using Solo.Toolbox.Chains;

namespace Demands.Services.OrgStructure.Adapter;

/// <summary>
/// Base of the view builder steps: a step runs after the steps of the types it names in
/// <see cref="DependsOn"/>.
/// </summary>
public abstract class DemandsOrganizationViewBuilderStep : IDemandsOrganizationViewBuilder
{
    protected virtual IReadOnlyCollection<Type> DependsOn => Array.Empty<Type>();

    public bool IsDependentOn(IChainStep step) => DependsOn.Any(x => x.IsInstanceOfType(step));

    public abstract Task Execute(DemandsOrganizationViewBuilderContext context);
}
