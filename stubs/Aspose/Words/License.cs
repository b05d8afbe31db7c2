// Stand-in for Aspose.Words.License: the licence of Aspose.Words. SetLicense refuses, as the library does
// without its licence file (see AsposeLicenseRefusal).
namespace Aspose.Words;

public class License
{
    public void SetLicense(string licenseName) => throw AsposeLicenseRefusal.Refuse("Aspose.Words", licenseName);
}
