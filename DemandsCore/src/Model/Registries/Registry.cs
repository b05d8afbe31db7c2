namespace Demands.Core.Model.Registries;

/// <summary>
/// A register of documents with its own numbering: the registration number of a document is made
/// of the <see cref="NumberComponents"/> in order (counter, separators, fixed text ...).
/// </summary>
public class Registry
{
    public Guid Id { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public List<RegistryNumberComponent> NumberComponents { get; set; } = new();

    /// <summary>How documents registered with an earlier date get their numbers.</summary>
    public RetroactiveRegistrationStrategy RetroactiveRegistrationStrategy { get; set; }

    public override string ToString() => Name;
}
