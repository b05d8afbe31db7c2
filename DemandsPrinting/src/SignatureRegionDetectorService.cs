/*
 * Finds signature slots in a PDF by running a regular-expression text search for slot-anchor:
 * followed by 36 hex digits or dashes. It returns one fixed 200 by 100 region per match, centred
 * on the marker. The tablet and API interfaces share the same logic and differ only in the DTO
 * type they return.
 */
using Aspose.Pdf;
using System;
using System.Collections.Generic;
using System.IO;
using Demands.Application.Tablet;
using Demands.Tablet.DTO;
using Aspose.Pdf.Text;
using Demands.Application.Api;
using Demands.DTO;

namespace Demands.Printing
{
  internal sealed class SignatureRegionDetectorService : ISignatureRegionDetectorTabletService, ISignatureRegionDetectorApiService
  {
    public List<SignatureRegionTabletDTO> GetFromPDF(Stream pdf)
    {
      var doubleSidedPdf = new Document(pdf);
      var textAbsorber = new TextFragmentAbsorber("slot-anchor:(?<slotId>[0-9a-fA-F\\-]{36})", new TextSearchOptions(true));
      doubleSidedPdf.Pages.Accept(textAbsorber);
      var textFragmentCollection = textAbsorber.TextFragments;
      int width = 200; 
      int height = 100; 

      var items = new List<SignatureRegionTabletDTO>();

      foreach (TextFragment fragment in textFragmentCollection)
      {
        Point p = fragment.Rectangle.Center();
        var item = new SignatureRegionTabletDTO
        {
          SlotId = new Guid(fragment.Text.Replace("slot-anchor:", string.Empty)),
          PageNumber = fragment.Page.Number,
          X = (p.X - width / 2),
          Y = (fragment.Page.PageInfo.Height - p.Y - height / 2),
          Width = width,
          Height = height,
          PageWidth = fragment.Page.PageInfo.Width,
          PageHeight = fragment.Page.PageInfo.Height
        };

        items.Add(item);
      }
      return items;
    }

    /// <summary>
    /// This explicit implementation is reached only through ISignatureRegionDetectorApiService;
    /// keep it in step with the tablet version above.
    /// </summary>
    List<SignatureRegionApiDTO> ISignatureRegionDetectorApiService.GetFromPDF(Stream pdf)
    {
      var doubleSidedPdf = new Document(pdf);
      var textAbsorber = new TextFragmentAbsorber("slot-anchor:(?<slotId>[0-9a-fA-F\\-]{36})", new TextSearchOptions(true));
      doubleSidedPdf.Pages.Accept(textAbsorber);
      var textFragmentCollection = textAbsorber.TextFragments;
      int width = 200;
      int height = 100;

      var items = new List<SignatureRegionApiDTO>();

      foreach (TextFragment fragment in textFragmentCollection)
      {
        Point p = fragment.Rectangle.Center();
        var item = new SignatureRegionApiDTO
        {
          SlotId = new Guid(fragment.Text.Replace("slot-anchor:", string.Empty)),
          PageNumber = fragment.Page.Number,
          X = (p.X - width / 2),
          Y = (fragment.Page.PageInfo.Height - p.Y - height / 2),
          Width = width,
          Height = height,
          PageWidth = fragment.Page.PageInfo.Width,
          PageHeight = fragment.Page.PageInfo.Height
        };

        items.Add(item);
      }
      return items;
    }
  }
}
