/*
 * Checks that the watermark overlay service stamps its three text lines onto every page of a PDF,
 * with the letters upper-cased. The test builds a two-page PDF in memory with PdfSharp, passes it
 * through the service resolved from the started app, and reads the result back with PdfPig. PdfPig
 * gives each page's letters one by one.
 */
using Demands.Services.Templates;
using Demands.Tests.Web;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Infrastructure;

[Collection(DemandsAppCollection.Name)]
public class WatermarkTests(DemandsApp app)
{
    [Fact]
    public async Task Watermark_IsStampedUpperCasedOnEveryPage()
    {
        await app.StartedAsync();
        var overlay = app.Services.GetRequiredService<IWatermarkOverlayService>();

        using var source = new MemoryStream();
        using (var pdf = new PdfSharp.Pdf.PdfDocument())
        {
            pdf.AddPage();
            // The second page is made wider than it is tall, so the stamp is checked on two page
            // geometries.
            var landscape = pdf.AddPage();
            landscape.Width = PdfSharp.Drawing.XUnit.FromPoint(842);
            landscape.Height = PdfSharp.Drawing.XUnit.FromPoint(595);
            pdf.Save(source, false);
        }

        var text = new WatermarkText { FirstLine = "Копия", SecondLine = "Сидоров С.С.", ThirdLine = "14.12.2026" };
        await using var result = await overlay.OverlayWatermarkAsync(source, text, CancellationToken.None);

        using var stamped = UglyToad.PdfPig.PdfDocument.Open(result);
        Assert.Equal(2, stamped.NumberOfPages);
        Assert.All(stamped.GetPages(), page =>
        {
            // PdfPig yields single letters, and joining them lets Contains match whole words.
            var words = string.Concat(page.Letters.Select(x => x.Value));
            Assert.Contains("СИДОРОВ", words);
            Assert.Contains("КОПИЯ", words);
            // The date has no letters whose case could change, so it must appear exactly as given.
            Assert.Contains("14.12.2026", words);
        });
    }
}
