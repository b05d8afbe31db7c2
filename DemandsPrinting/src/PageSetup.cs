namespace Demands.Printing;

/// <summary>Page format of a rendered PDF.</summary>
public enum PageSetup
{
    /// <summary>A4 sheet, 210 x 297 mm.</summary>
    A4,

    /// <summary>ID-1 card (ISO/IEC 7810), 85.6 x 53.98 mm.</summary>
    ID1,
}
