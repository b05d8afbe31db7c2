// Stand-in for Aspose.Svg.License: the licence of Aspose.Svg. SetLicense refuses, as the library does
// without its licence file (see AsposeLicenseRefusal).
namespace Aspose.Svg;

public class License
{
    public void SetLicense(string licenseName) => throw AsposeLicenseRefusal.Refuse("Aspose.Svg", licenseName);
}
