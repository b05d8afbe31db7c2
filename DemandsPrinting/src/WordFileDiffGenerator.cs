/*
 * Produces a PDF that shows the character-level differences between two Word documents. The
 * existing tracked changes in both documents are accepted, and the original is compared with the
 * changed one, which turns the differences into revisions in the original. That document is
 * exported to HTML, given a stylesheet for ins and del elements, reloaded, and saved as PDF. The
 * four-argument entry point checks the extension and runs the work through the shared
 * PrintingQueue.
 */
using System;
using System.Linq;
using Aspose.Words;
using Aspose.Words.Comparing;
using Aspose.Words.Layout;
using Aspose.Words.Saving;
using Demands.Services.Attachments;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Model.Extensions;

namespace Demands.Printing
{
  internal sealed class WordFileDiffGenerator : IFileDiffGenerator
  {
    private readonly PrintingQueue _printingQueue;

    public string[] SupportedExtensions { get; } = AttachmentExtensions.WordExtensions;

    public Task<Stream> GeneratePDFDiff(Stream originalFileStream, Stream changedFileStream, string filesExtension, string outputPdfFileName, CancellationToken ct = default)
    {
      // The extension is lowercased before the lookup, so the supported list must hold lowercase
      // entries. An unsupported extension throws before anything is queued.
      if (!SupportedExtensions.Contains(filesExtension.ToLowerInvariant()))
      {
        throw new InvalidOperationException();
      }

      return _printingQueue.RunInQueue(() => GeneratePDFDiff(originalFileStream, changedFileStream, outputPdfFileName), ct);
    }

    /// <summary>
    /// Calling this overload directly skips both the extension check and the queue. It does all its
    /// work synchronously and returns the stream inside a completed task.
    /// </summary>
    public Task<Stream> GeneratePDFDiff(Stream originalFileStream, Stream changedFileStream, string outputPdfFileName)
    {
      Document document = new Document(originalFileStream);
      document.LayoutOptions.RevisionOptions.DeletedTextColor = RevisionColor.Pink;
      document.LayoutOptions.RevisionOptions.DeletedTextEffect = RevisionTextEffect.StrikeThrough;
      document.LayoutOptions.RevisionOptions.InsertedTextColor = RevisionColor.Black;
      document.LayoutOptions.RevisionOptions.InsertedTextEffect = RevisionTextEffect.Color;
      document.LayoutOptions.RevisionOptions.MovedToTextColor = RevisionColor.Black;
      document.LayoutOptions.RevisionOptions.MovedToTextEffect = RevisionTextEffect.Color;
      // Accepting revisions in both documents first means only their final texts are compared, so
      // earlier tracked changes do not appear in the diff.
      document.AcceptAllRevisions();
      Document nextDocument = new Document(changedFileStream);
      nextDocument.AcceptAllRevisions();
      // Compare records the changes as revisions in document, credited to a blank author and the
      // default date.
      document.Compare(nextDocument, " ", default(DateTime), new CompareOptions
      {
        Granularity = Granularity.CharLevel
      });

      var stream = GetFormattedPdf(document);

      return Task.FromResult(stream);
    }

    private Stream GetFormattedPdf(Document document)
    {
      var html = string.Empty;

      using (var memoryStream = new MemoryStream())
      {
        // Embedding fonts and images as base64 keeps the HTML self-contained, because it is
        // reloaded from a memory stream that has no folder for outside resources.
        var saveOptions = new HtmlSaveOptions(SaveFormat.Html)
        {
          ExportFontsAsBase64 = true,
          ExportImagesAsBase64 = true
        };
        document.Save(memoryStream, saveOptions);
        html = Encoding.UTF8.GetString(memoryStream.ToArray());
      }

      var style =
        @"
<style>
    ins,
    del {
      border-radius: 0.2em;
      padding: 0 2px;
      text-decoration: inherit;
    }

    ins + ins,
    del + ins,
    ins + del,
    del + del {
      margin-left: 2px;
    }

    ins {
      color: #000 !important;
      background-color: #cdffd8;
    }

    del {
      color: rgba(0, 0, 0, 0.48) !important;
      background-color: #ffdce0;
      text-decoration: line-through;
      text-decoration-color: rgba(0, 0, 0, 0.36);
    }

    ins.mod {
      background-color: #fff5b1;
    }
</style>
";

      var insertIndex = html.IndexOf("<html>", StringComparison.InvariantCultureIgnoreCase);
      // The style goes right after an exact <html> tag, which is 6 characters long. A tag with
      // attributes does not match, and then the style goes at the very start of the text.
      html = html.Insert(insertIndex != -1 ? insertIndex + 6 : 0, style);
      using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(html)))
      {
        var nextDocument = new Document(memoryStream);
        // The reloaded Document has its own layout options, so the revision colours have to be set
        // again.
        nextDocument.LayoutOptions.RevisionOptions.DeletedTextColor = RevisionColor.Pink;
        nextDocument.LayoutOptions.RevisionOptions.DeletedTextEffect = RevisionTextEffect.StrikeThrough;
        nextDocument.LayoutOptions.RevisionOptions.InsertedTextColor = RevisionColor.Black;
        nextDocument.LayoutOptions.RevisionOptions.InsertedTextEffect = RevisionTextEffect.Color;
        nextDocument.LayoutOptions.RevisionOptions.MovedToTextColor = RevisionColor.Black;
        nextDocument.LayoutOptions.RevisionOptions.MovedToTextEffect = RevisionTextEffect.Color;

        var resultStream = new MemoryStream();
        nextDocument.Save(resultStream, SaveFormat.Pdf);
        resultStream.Seek(0, SeekOrigin.Begin);
        return resultStream;
      }
    }

    public WordFileDiffGenerator(PrintingQueue printingQueue)
    {
      _printingQueue = printingQueue;
    }
  }
}
