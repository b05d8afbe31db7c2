using Demands.Common;

namespace Demands.Core.Converters.Modules;

/// <summary>
/// Declares no members of its own, so it adds no public API conversions.
/// </summary>
public class PublicApiConvertersModule : IModule
{
}
