// Stand-in for Aspose.Cells.License: the licence of Aspose.Cells. SetLicense refuses, as the library does
// without its licence file (see AsposeLicenseRefusal).
namespace Aspose.Cells;

public class License
{
    public void SetLicense(string licenseName) => throw AsposeLicenseRefusal.Refuse("Aspose.Cells", licenseName);
}
