using DinkToPdf;

namespace Demands.Printing.DinkToDPF;

/// <summary>Paper size (mm) and default margins of a page format.</summary>
public class PageConfiguration
{
    public double WidthMillimeters { get; init; }

    public double HeightMillimeters { get; init; }

    public MarginSettings Margins { get; init; }
}

/// <summary>The page configurations of the <see cref="PageSetup"/> formats.</summary>
public static class PageConfigurations
{
    /// <summary>A4 with the margins of a document form: 2.5 cm left, 1 cm elsewhere.</summary>
    public static PageConfiguration A4 => new()
    {
        WidthMillimeters = 210,
        HeightMillimeters = 297,
        Margins = new MarginSettings { Top = 10, Bottom = 10, Left = 25, Right = 10, Unit = Unit.Millimeters },
    };

    /// <summary>ID-1 card with 2 mm margins.</summary>
    public static PageConfiguration ID1 => new()
    {
        WidthMillimeters = 85.6,
        HeightMillimeters = 53.98,
        Margins = new MarginSettings { Top = 2, Bottom = 2, Left = 2, Right = 2, Unit = Unit.Millimeters },
    };

    public static PageConfiguration Get(PageSetup setup) => setup switch
    {
        PageSetup.A4 => A4,
        PageSetup.ID1 => ID1,
        _ => throw new ArgumentOutOfRangeException(nameof(setup), setup, "Указан необработанный PageSetup")
    };
}
