namespace Demands.Core.Model.Registries;

/// <summary>One part of a registration number: its kind (a registered component type name) and its setting.</summary>
public class RegistryNumberComponent
{
    public string TypeName { get; set; }

    public string Value { get; set; }
}
