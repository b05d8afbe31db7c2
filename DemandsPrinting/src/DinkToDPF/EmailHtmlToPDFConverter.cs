/*
 * Converts HTML to a PDF stream with DinkToPdf and then strips the metadata through PdfHelper.
 * options.Setup must be A4 or ID1, and the matching page configuration's margins are passed to
 * GetMarginSettings. Orientation comes from options.IsLandscape. Paper size, DPI, title and
 * encoding are fixed for every call.
 */
using DinkToPdf;
using DinkToPdf.Contracts;
using Demands.Services.Templates;

namespace Demands.Printing.DinkToDPF;

public class EmailHtmlToPDFConverter : HtmlToPdfConverter
{
    /// <summary>
    /// One static SynchronizedConverter is shared by every instance of this class, so conversions
    /// from all callers go through this single converter.
    /// </summary>
    private static readonly SynchronizedConverter Converter = new SynchronizedConverter(new PdfTools());

    public override Stream ConvertToPDF(string htmlContent, PdfRenderOptions options)
    {
        // Any other PageSetup value throws, so no PDF is produced for it.
        PageConfiguration pageConfiguration = options.Setup switch
        {
            PageSetup.A4 => PageConfigurations.A4,
            PageSetup.ID1 => PageConfigurations.ID1,
            _ => throw new Exception("Указан необработанный PageSetup"),
        };

        Stream stream = PdfHelper.ClearMetadata(Converter.Convert(new HtmlToPdfDocument
        {
            GlobalSettings =
            {
                Margins = GetMarginSettings(pageConfiguration.Margins),
                Orientation = options.IsLandscape ? Orientation.Landscape : Orientation.Portrait,
                DocumentTitle = "Электронное письмо",
                PaperSize = PaperKind.A4Plus,
                ImageDPI = 600,
                DPI = 300
            },
            Objects =
            {
                new ObjectSettings
                {
                    WebSettings = new WebSettings
                    {
                        DefaultEncoding = "utf-8"
                    },
                    HtmlContent = htmlContent
                }
            }
        }));

        return stream;
    }

    /// <summary>
    /// Ignores its argument and always returns the same margins in centimetres: 1 on the right, top
    /// and bottom and 0.75 on the left.
    /// </summary>
    protected override MarginSettings GetMarginSettings(MarginSettings marginSettings)
    {
        return new MarginSettings
        {
            Right = 1,
            Left = 0.75,
            Top = 1,
            Bottom = 1,
            Unit = Unit.Centimeters,
        };
    }
}
