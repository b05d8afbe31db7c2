// Stand-in for Aspose.Imaging.License: the licence of Aspose.Imaging. SetLicense refuses, as the library does
// without its licence file (see AsposeLicenseRefusal).
namespace Aspose.Imaging;

public class License
{
    public void SetLicense(string licenseName) => throw AsposeLicenseRefusal.Refuse("Aspose.Imaging", licenseName);
}
