namespace Demands.Web.Modules.Common;

/// <summary>
/// The module contract as the modules of <c>Demands.Web.Modules</c> name it (<c>Common.IModule</c>); it is a
/// <see cref="Demands.Common.IModule"/>, so <c>AddModules</c> registers these modules with all the others.
/// </summary>
public interface IModule : Demands.Common.IModule
{
}
