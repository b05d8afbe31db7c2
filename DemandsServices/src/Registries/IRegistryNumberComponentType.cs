using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;

namespace Demands.Services.Registries;

/// <summary>A kind of part of a registration number (a counter, a date part, a separator ...).</summary>
public interface IRegistryNumberComponentType
{
    /// <summary>The type name stored in <see cref="RegistryNumberComponent.TypeName"/>.</summary>
    string Name { get; }

    string DisplayName { get; }

    string Description { get; }

    /// <summary>What the component's value must be, shown in the editor; null when it takes no value.</summary>
    string ConditionDescription { get; }

    /// <summary>Whether the type may appear only once in a number.</summary>
    bool IsUnique { get; }

    /// <summary>The part as it appears in a number of the document registered on the date; blank drops it.</summary>
    string Render(Document document, Registry registry, RegistryNumberComponent component, DateTime registrationDate);

    /// <summary>The part as an example, without a document.</summary>
    string RenderExample(RegistryNumberComponent component);

    /// <summary>Throws a validation error when the component's value does not suit the type.</summary>
    void Validate(RegistryNumberComponent component);
}
