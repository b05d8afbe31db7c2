using IModule = Demands.Common.IModule;

namespace Demands.Core.Converters.Modules;

/// <summary>
/// Module contract with no registrations of its own.
/// </summary>
public class BusinessConvertersModule : IModule
{
}
