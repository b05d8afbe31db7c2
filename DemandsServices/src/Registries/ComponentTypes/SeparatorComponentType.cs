/*
 * Renders a separator as the component's text, unchanged. It checks that text when the number
 * format is edited, refusing missing values and digits.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;
using Demands.Services.Exceptions;

namespace Demands.Services.Registries.ComponentTypes;

/// <summary>Text between two parts ("-", "/"); dropped when a neighbouring part is blank.</summary>
public class SeparatorComponentType : RegistryNumberComponentType
{
    public const string TypeName = "Separator";

    public override string Name => TypeName;

    public override string DisplayName => "Разделитель";

    public override string ConditionDescription => "Один или несколько символов, не цифры";

    public override string Render(Document document, Registry registry, RegistryNumberComponent component, DateTime registrationDate) =>
        component.Value;

    public override void Validate(RegistryNumberComponent component)
    {
        // Only a null or empty value is refused here, so a value made only of spaces passes,
        // unlike a text part.
        if (string.IsNullOrEmpty(component.Value))
            throw new ValidationException("Укажите разделитель");
        // Any digit fails the check: "/" and " - " pass, but "No1" does not.
        if (component.Value.Any(char.IsDigit))
            throw new ValidationException("Разделитель не может содержать цифры");
    }
}
