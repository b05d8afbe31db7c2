namespace Demands.Core.Data.DTO.Registries;

/// <summary>
/// A numbering registry; its rules are stored as JSON.
/// </summary>
public class RegistryDataDTO : EntityDataDTO
{
    public string Name { get; set; }
    public string Description { get; set; }
    public RetroactiveRegistrationStrategyDataDTO RetroactiveRegistrationStrategy { get; set; }
    public List<RegistryNumberComponentDataDTO> NumberComponents { get; set; } = new();
}
