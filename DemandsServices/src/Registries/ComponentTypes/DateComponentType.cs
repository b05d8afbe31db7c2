/*
 * Renders the parts of a number that come from the registration date. The abstract base formats
 * the date with the pattern each subclass supplies and ignores the document, the registry and the
 * component's value. It marks every date part as unique within a number. Year, short year, month
 * and day differ only in their name, display name and pattern.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;

namespace Demands.Services.Registries.ComponentTypes;

/// <summary>A part of the registration date, written by a fixed format.</summary>
public abstract class DateComponentType : RegistryNumberComponentType
{
    protected abstract string Format { get; }

    public override bool IsUnique => true;

    public override string Render(Document document, Registry registry, RegistryNumberComponent component, DateTime registrationDate) =>
        registrationDate.ToString(Format);
}

public class YearComponentType : DateComponentType
{
    public override string Name => "Year";

    public override string DisplayName => "Год";

    protected override string Format => "yyyy";
}

public class ShortYearComponentType : DateComponentType
{
    public override string Name => "ShortYear";

    public override string DisplayName => "Год (две цифры)";

    /// <summary>
    /// A year ending in 07 renders as "07", because the pattern keeps the leading zero.
    /// </summary>
    protected override string Format => "yy";
}

public class MonthComponentType : DateComponentType
{
    public override string Name => "Month";

    public override string DisplayName => "Месяц";

    protected override string Format => "MM";
}

public class DayComponentType : DateComponentType
{
    public override string Name => "Day";

    public override string DisplayName => "День";

    protected override string Format => "dd";
}
