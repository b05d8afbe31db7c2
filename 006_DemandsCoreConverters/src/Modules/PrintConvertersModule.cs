using Demands.Common;

namespace Demands.Core.Converters.Modules;

/// <summary>
/// Declares no members of its own, so it adds no print conversions.
/// </summary>
public class PrintConvertersModule : IModule
{
}
