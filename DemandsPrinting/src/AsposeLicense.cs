/*
 * Activates every Aspose product library the program uses (imaging, PDF, Words, Cells, barcode,
 * email and SVG) with one shared license file. It does this as a side effect of construction, so
 * an instance must be created before those libraries produce output.
 */
using Aspose.BarCode;
using Aspose.Cells;
using Aspose.Email;
using Aspose.Imaging;
using Aspose.Pdf;
using Aspose.Svg;
using Aspose.Words;

namespace Demands.Printing
{
    public class AsposeLicense
	{
        public AsposeLicense()
        {
            // The same file name, with no directory, is passed to each library's own License
            // object; each library must be licensed separately.
            new Aspose.Imaging.License().SetLicense("Aspose.Total.lic");
            new Aspose.Pdf.License().SetLicense("Aspose.Total.lic");
            new Aspose.Words.License().SetLicense("Aspose.Total.lic");
            new Aspose.Cells.License().SetLicense("Aspose.Total.lic");
            new Aspose.BarCode.License().SetLicense("Aspose.Total.lic");
            new Aspose.Email.License().SetLicense("Aspose.Total.lic");
            new Aspose.Svg.License().SetLicense("Aspose.Total.lic");
        }
    }
}
