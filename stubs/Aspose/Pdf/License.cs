// Stand-in for Aspose.Pdf.License: the licence of Aspose.Pdf. SetLicense refuses, as the library does
// without its licence file (see AsposeLicenseRefusal).
namespace Aspose.Pdf;

public class License
{
    public void SetLicense(string licenseName) => throw AsposeLicenseRefusal.Refuse("Aspose.Pdf", licenseName);
}
