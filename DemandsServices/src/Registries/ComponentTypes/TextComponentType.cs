/*
 * Renders a fixed text part exactly as stored and refuses a value that is missing or blank.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;
using Demands.Services.Exceptions;

namespace Demands.Services.Registries.ComponentTypes;

/// <summary>A fixed text (an index of the registry, a letter).</summary>
public class TextComponentType : RegistryNumberComponentType
{
    public override string Name => "Text";

    public override string DisplayName => "Текст";

    public override string ConditionDescription => "Произвольный текст";

    public override string Render(Document document, Registry registry, RegistryNumberComponent component, DateTime registrationDate) =>
        component.Value;

    public override void Validate(RegistryNumberComponent component)
    {
        // A value made only of whitespace, such as "  ", is refused. Digits and separators are
        // allowed, so "A-1" passes.
        if (string.IsNullOrWhiteSpace(component.Value))
            throw new ValidationException("Укажите текст");
    }
}
