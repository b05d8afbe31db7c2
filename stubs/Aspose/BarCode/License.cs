// Stand-in for Aspose.BarCode.License: the licence of Aspose.BarCode. SetLicense refuses, as the library does
// without its licence file (see AsposeLicenseRefusal).
namespace Aspose.BarCode;

public class License
{
    public void SetLicense(string licenseName) => throw AsposeLicenseRefusal.Refuse("Aspose.BarCode", licenseName);
}
