/*
 * Holds an OrgStructureLoadState in a StateHolder, whose starting value is Unloaded.
 */
using Solo.Toolbox.StateHolders;

namespace Demands.Services.OrgStructure;

public class OrgStructureLoadStateHolder : StateHolder<OrgStructureLoadState>
{
    public OrgStructureLoadStateHolder() : base(OrgStructureLoadState.Unloaded)
    {
        
    }
}
