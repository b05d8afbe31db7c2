using AutoMapper;

namespace Demands.Core.Converters;

/// <summary>
/// Adds its maps to the one AutoMapper configuration the program builds at startup; every
/// converter and record configuration registered under this interface contributes to it.
/// </summary>
public interface IAutomapperConfiguration
{
    void Configure(MapperConfigurationExpression config);
}
