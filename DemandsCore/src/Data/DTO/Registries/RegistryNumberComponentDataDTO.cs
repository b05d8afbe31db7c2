namespace Demands.Core.Data.DTO.Registries;

public class RegistryNumberComponentDataDTO : DataDTO
{
    /// <summary>The component type by name (see the registry number component type provider).</summary>
    public string TypeName { get; set; }
    public string Value { get; set; }
}
