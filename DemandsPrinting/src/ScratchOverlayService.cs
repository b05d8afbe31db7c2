/*
 * Draws stored handwriting over a PDF. The scratch bytes are read as UTF-16 JSON, and each page's
 * SVG drawing is loaded as its own PDF page and stamped over the matching target page. The target
 * is then saved into a new memory stream, which the caller owns. The work runs on the thread pool
 * through Task.Run.
 */
using Demands.Services.Attachments;
using System.Threading.Tasks;
using Aspose.Pdf.Facades;
using Demands.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Aspose.Pdf;
using Demands.Printing.Specifications;

namespace Demands.Printing
{
  internal sealed class ScratchOverlayService : IScratchOverlayService
  {
    private readonly IJsonSerializer _jsonSerializer;

    public Task<Stream> OverlayScratch(byte[] scratchFile, byte[] targetFile)
    {
      var scratch = DeserializeAndDecode(scratchFile);

      return OverlaySvg(targetFile, scratch.Pages);
    }

    private ScratchStorageDTO DeserializeAndDecode(byte[] bytes)
    {
      // Encoding.Unicode is UTF-16 little-endian, so the scratch bytes must have been written in
      // that encoding; UTF-8 bytes would not decode into the JSON text.
      var str = Encoding.Unicode.GetString(bytes);

      return _jsonSerializer.Deserialize<ScratchStorageDTO>(str);
    }
    
    private Task<Stream> OverlaySvg(byte[] pdf, List<ScratchPageStorageDTO> scratchPages)
    {
      return Task.Run(() =>
      {
        using var pdfStream = new MemoryStream(pdf);
        using var pdfDocument = new Document(pdfStream);
        var pdfFileInfo = new PdfFileInfo(pdfStream);
        var svgStreams = new List<Stream>();
        var svgDocuments = new List<Document>();

        try
        {
          foreach (var scratchPage in scratchPages)
          {
            // PageIndex counts from zero, but Aspose pages count from 1, so index 0 maps to page
            // 1. Entries past the last page are skipped without error.
            var pdfPage = scratchPage.PageIndex + 1;

            if (pdfPage <= pdfDocument.Pages.Count)
            {
              var pdfPageTarget = pdfDocument.Pages[pdfPage];

              var pageWidth = pdfFileInfo.GetPageWidth(pdfPage);
              var pageHeight = pdfFileInfo.GetPageHeight(pdfPage);

              var svgBytes = scratchPage.Svg;

              // A page without an SVG drawing leaves its target page untouched.
              if (svgBytes != null)
              {
                var svgStream = new MemoryStream(svgBytes);

                svgStream.Position = 0;
                svgStreams.Add(svgStream);

                // The SVG is laid out on a page the size of the target page, and only its first
                // page becomes the stamp.
                var svgDocument = new Document(svgStream, new SvgLoadOptions()
                {
                  AdjustPageSize = true,
                  PageInfo = pdfPageTarget.PageInfo
                });
                svgDocuments.Add(svgDocument);

                var svgPage = svgDocument.Pages[1];

                // The stamp is a centred square whose side is the page's longer side, drawn over
                // the content. For example, on a 595 by 842 page the stamp is 842 by 842.
                var size = Math.Max(pageWidth, pageHeight);

                var stamp = new PdfPageStamp(svgPage)
                {
                  Width = size,
                  Height = size,
                  HorizontalAlignment = HorizontalAlignment.Center,
                  VerticalAlignment = VerticalAlignment.Center,
                  Background = false
                };

                pdfPageTarget.AddStamp(stamp);
              }
            }
          }

          // The result stream is rewound to the start of the written data before it is returned.
          var resultStream = new MemoryStream();

          pdfDocument.Save(resultStream);
          resultStream.Position = 0;

          return (Stream) resultStream;
        }
        finally
        {
          // The SVG streams and documents stay open until after Save, because the stamps were
          // built from their pages. They are released here even when stamping or saving throws.
          svgStreams.ForEach(x => x.Dispose());
          svgDocuments.ForEach(x => x.Dispose());
          svgStreams.Clear();
          svgDocuments.Clear();
        }
      });
    }
    
    public ScratchOverlayService(IJsonSerializer jsonSerializer)
    {
      _jsonSerializer = jsonSerializer;
    }

    private class ScratchStorageDTO
    {
      public List<ScratchPageStorageDTO> Pages { get; set; }
    }

    private class ScratchPageStorageDTO
    {
      public int PageIndex { get; set; }

      public byte[] Isf { get; set; }

      public byte[] Svg { get; set; }
    }
  }
}
