/*
 * Uploads files through the web and mobile attachment APIs as multipart forms and reads them back
 * three ways: as raw bytes, as watermarked inline PDFs and inside printed documents. Upload
 * returns the new attachment id from the quoted GUID in the response. TextPdf builds a one-page
 * PDF with PdfPig, and Text joins every letter of a PDF into one string for the assertions to
 * search. The watermark test changes the container's WatermarkConfiguration and restores the
 * earlier text in finally, so the other tests in the collection keep the old watermark.
 */
using Demands.Core.Configurations;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.Command.Document;
using Demands.Mobile.DTO.Queries;
using Demands.Tablet.DTO;
using Demands.Tests.Application;
using Microsoft.Extensions.DependencyInjection;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using PdfDocument = UglyToad.PdfPig.PdfDocument;

namespace Demands.Tests.Web;

/// <summary>
/// Attachments stored and printed: uploads on the web and mobile APIs, their inline PDFs with the
/// watermark, and the document's printed form on the tablet.
/// </summary>
[Collection(DemandsAppCollection.Name)]
public class AttachmentPrintTests(DemandsApp app)
{
    /// <summary>
    /// The web and mobile attachment routes. Both take the same Upload, Download and DownloadInline
    /// calls.
    /// </summary>
    private static readonly string[] Apis = ["api/v2/attachments", "mobile/api/v1/attachments"];

    /// <summary>
    /// Image content uploaded as a .png attachment. It is expected to carry no text, so its inline
    /// PDF is checked only for the watermark.
    /// </summary>
    private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

    [Fact]
    public async Task Pdf_IsStoredAndDownloadedWhole_OnWebAndMobile()
    {
        var web = await ApplicationClient.SignIn(app, "sidorov");
        foreach (var api in Apis)
        {
            // A fresh PDF is built for each API, so each download is compared with exactly the
            // bytes uploaded there.
            var pdf = TextPdf("Round trip");
            var id = await Upload(web.Http, api, "a.pdf", pdf);
            // Byte-for-byte equality shows the file is stored unchanged.
            Assert.Equal(pdf, await web.Http.GetByteArrayAsync($"{api}/Download?attachmentId={id}"));
        }
    }

    [Fact]
    public async Task InlinePdf_OfTxtPdfAndPng_CarriesTheWatermarkAndTheFilesText()
    {
        var web = await ApplicationClient.SignIn(app, "sidorov");
        var documentId = await web.CreateDocument("О водяном знаке");
        // The configuration object comes from the app's container. Changing its text changes the
        // watermark for every later conversion until it is reset.
        var config = app.Services.GetRequiredService<WatermarkConfiguration>();
        var before = config.TextForAllDocuments;
        config.TextForAllDocuments = "Для служебного пользования";
        try
        {
            // Each case is a file name, the uploaded bytes and the text its inline PDF must
            // contain. The png's empty string always matches, so only the watermark is checked for
            // it.
            foreach (var (name, content, text) in new[] { ("a.txt", "Текст вложения"u8.ToArray(), "Текст вложения"), ("a.pdf", TextPdf("Own text"), "Own text"), ("a.png", Png, "") })
            {
                var id = await Upload(web.Http, Apis[0], name, content);
                // A file uploaded on the web API is found by the mobile API's Download as well.
                Assert.Equal(content, await web.Http.GetByteArrayAsync($"{Apis[1]}/Download?attachmentId={id}"));

                // The web API converts and keeps the inline PDF; the mobile API then reads the kept one.
                foreach (var api in Apis)
                {
                    // The extension is passed with its dot, as Path.GetExtension returns it (for
                    // example ".txt").
                    var inline = Text(await web.Http.GetByteArrayAsync($"{api}/DownloadInline?documentId={documentId}&attachmentId={id}&extension={Path.GetExtension(name)}"));
                    // The watermark is expected in capitals, although it was set in mixed case.
                    Assert.Contains("ДЛЯ СЛУЖЕБНОГО ПОЛЬЗОВАНИЯ", inline);
                    Assert.Contains(text, inline);
                }
            }
        }
        finally
        {
            config.TextForAllDocuments = before;
        }
    }

    [Fact]
    public async Task Document_IsPrintedOnTheTablet_WithItsTextAuthorAndApprovers()
    {
        // kuznetsova sends a demand to smirnov through the public API; her chief sidorov approves first.
        var id = await (await ApplicationClient.SignIn(app, "kuznetsova", "public")).SendDemand("О замене окон", "Прошу заменить окна в кабинете 7.");

        var tablet = await app.Tablet("sidorov");
        var print = await tablet.Scratches.DownloadDocumentWithSignatureRegions(id);

        var text = Text(print.Value);
        // The title, the body, and the surnames of the author, her chief and the receiver must all
        // appear in the printed text.
        Assert.All(["О замене окон", "Прошу заменить окна в кабинете 7.", "Кузнецова", "Сидоров", "Смирнов"], x => Assert.Contains(x, text));
        Assert.Equal(2, print.SignatureRegions.Length);
    }

    /// <summary>An attachment that is neither text nor image (a .zip) is left out of the print; the others keep their pages.</summary>
    [Fact]
    public async Task Document_DownloadedOnMobileWithAttachments_KeepsTheTextAndImagePages_PastAZip()
    {
        var id = await (await ApplicationClient.SignIn(app, "kuznetsova", "public")).SendDemand("О поверке счётчиков", "Прошу поверить счётчики.");
        var mobile = await app.Mobile("kuznetsova");
        // The add-attachments command is taken from the document's details, filled with the
        // uploads and sent back.
        var add = (await mobile.DocumentDetails.GetDetails(id)).Commands.OfType<AddAttachmentsDocumentCommandMobileDTO>().Single();
        // Text, zip and image are added in that order, so the image should land on the last page
        // once the zip is left out.
        foreach (var (name, content) in new[] { ("a.txt", "Текст вложения"u8.ToArray()), ("b.zip", "PK"u8.ToArray()), ("c.png", Png) })
            add.Attachments.Add(new AttachmentMobileDTO { Id = await mobile.Attachments.Upload(name, new MemoryStream(content)), Name = name });
        await mobile.DocumentDetails.ExecuteCommand(add);

        var download = (await mobile.DocumentDetails.GetDetails(id)).Queries.OfType<DownloadDocumentQueryMobileDTO>().Single();
        // The download query taken from the details is sent with attachments requested.
        download.AddAttachments = true;
        using var pdf = PdfDocument.Open(await mobile.DocumentDetails.ExecuteQueryDownload(download));
        Assert.Contains("Текст вложения", string.Concat(pdf.GetPages().SelectMany(x => x.Letters).Select(x => x.Value)));
        Assert.NotEmpty(pdf.GetPage(pdf.NumberOfPages).GetImages());
    }

    private static async Task<Guid> Upload(HttpClient http, string api, string name, byte[] content)
    {
        using var form = new MultipartFormDataContent { { new ByteArrayContent(content), "file", name } };
        var response = await http.PostAsync($"{api}/Upload", form);
        response.EnsureSuccessStatusCode();
        // The server answers with the id as a JSON string, so the quotes are trimmed before
        // parsing.
        return Guid.Parse((await response.Content.ReadAsStringAsync()).Trim('"'));
    }

    private static byte[] TextPdf(string text)
    {
        var builder = new PdfDocumentBuilder();
        var font = builder.AddStandard14Font(Standard14Font.Helvetica);
        // 72 points is one inch, so the text starts an inch from the left edge and near the top of
        // an A4 page. It is set in 12-point Helvetica, one of PdfPig's standard 14 fonts.
        builder.AddPage(PageSize.A4).AddText(text, 12, new PdfPoint(72, 720), font);
        return builder.Build();
    }

    private static string Text(byte[] pdf)
    {
        using var document = PdfDocument.Open(pdf);
        // Letters from all pages are joined with no separator added, so a phrase is found only
        // when its letters come out in order.
        return string.Concat(document.GetPages().SelectMany(x => x.Letters).Select(x => x.Value));
    }
}
