using Solo.Toolbox.Chains;

namespace Demands.Services.OrgStructure;

/// <summary>
/// One step of building the <see cref="DemandsOrganizationView"/>: fills its part of the view from
/// the organisation of the context. A step runs after the steps it depends on.
/// </summary>
public interface IDemandsOrganizationViewBuilder : IChainStep
{
    Task Execute(DemandsOrganizationViewBuilderContext context);
}
