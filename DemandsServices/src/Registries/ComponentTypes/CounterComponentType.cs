using Demands.Core;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;
using Demands.Services.Exceptions;

namespace Demands.Services.Registries.ComponentTypes;

/// <summary>
/// The sequence number in the registry, counted per registry and year; the value, when given, is
/// the number of digits (padded with zeros).
/// </summary>
public class CounterComponentType : RegistryNumberComponentType
{
    public const string TypeName = "Counter";

    public override string Name => TypeName;

    public override string DisplayName => "Порядковый номер";

    public override string ConditionDescription => "Количество цифр (необязательно)";

    public override bool IsUnique => true;

    public override string Render(Document document, Registry registry, RegistryNumberComponent component, DateTime registrationDate)
    {
        // The component type is a singleton; the number store is scoped: taken from the current scope.
        var number = Service<IDocumentNumberDataService>.GetInstance().ReserveRegistrationNumber(registry.Id.ToString(), registrationDate)
            ?? throw new ValidationException($"Не удалось получить номер в реестре «{registry.Name}»");
        return Format(number, component);
    }

    public override string RenderExample(RegistryNumberComponent component) => Format(1, component);

    public override void Validate(RegistryNumberComponent component)
    {
        if (!string.IsNullOrEmpty(component.Value) && (!int.TryParse(component.Value, out var digits) || digits is < 1 or > 10))
            throw new ValidationException("Количество цифр порядкового номера — число от 1 до 10");
    }

    private static string Format(int number, RegistryNumberComponent component) =>
        int.TryParse(component.Value, out var digits) ? number.ToString().PadLeft(digits, '0') : number.ToString();
}
