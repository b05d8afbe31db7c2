// Stand-in for Aspose.Email.License: the licence of Aspose.Email. SetLicense refuses, as the library does
// without its licence file (see AsposeLicenseRefusal).
namespace Aspose.Email;

public class License
{
    public void SetLicense(string licenseName) => throw AsposeLicenseRefusal.Refuse("Aspose.Email", licenseName);
}
