using System.Globalization;
using DinkToPdf;
using DinkToPdf.Contracts;

namespace Demands.Printing.DinkToDPF;

/// <summary>
/// Renders HTML with wkhtmltopdf (DinkToPdf) on pages of the format the options give, then clears
/// the PDF's metadata.
/// </summary>
public class HtmlToPdfConverter : IHtmlToPdfConverter
{
    /// <summary>wkhtmltopdf is not thread-safe: one converter serialises all calls of the process.</summary>
    private static readonly SynchronizedConverter Converter = new(new PdfTools());

    public virtual Stream ConvertToPDF(string htmlContent, PdfRenderOptions options)
    {
        options ??= new PdfRenderOptions();
        var page = PageConfigurations.Get(options.Setup);

        var document = new HtmlToPdfDocument
        {
            GlobalSettings =
            {
                PaperSize = new PechkinPaperSize(Millimeters(page.WidthMillimeters), Millimeters(page.HeightMillimeters)),
                Margins = GetMarginSettings(options.Margins ?? page.Margins),
                Orientation = options.IsLandscape ? Orientation.Landscape : Orientation.Portrait,
            },
            Objects =
            {
                new ObjectSettings
                {
                    WebSettings = new WebSettings { DefaultEncoding = "utf-8" },
                    HtmlContent = htmlContent
                }
            }
        };

        return PdfHelper.ClearMetadata(Converter.Convert(document));
    }

    /// <summary>The margins the page gets; by default the ones given.</summary>
    protected virtual MarginSettings GetMarginSettings(MarginSettings marginSettings) => marginSettings;

    private static string Millimeters(double value) => value.ToString("0.##", CultureInfo.InvariantCulture) + "mm";
}
