using DinkToPdf;

namespace Demands.Printing.DinkToDPF;

/// <summary>
/// How HTML is laid out as PDF: the page format, its orientation and margins (null: the format's
/// own margins). The default is portrait A4.
/// </summary>
public class PdfRenderOptions
{
    public MarginSettings Margins { get; }

    public bool IsLandscape { get; }

    public PageSetup Setup { get; }

    public PdfRenderOptions(MarginSettings margins = null, bool isLandscape = false, PageSetup setup = PageSetup.A4)
    {
        Margins = margins;
        IsLandscape = isLandscape;
        Setup = setup;
    }
}
