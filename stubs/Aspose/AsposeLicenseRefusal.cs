// Stand-in for the licence check every Aspose product does in License.SetLicense: without a valid
// Aspose licence file the library refuses. This stand-in can validate no licence, so it always
// refuses: with an exception naming the file (none is shipped, and none may be made).
namespace Aspose;

internal static class AsposeLicenseRefusal
{
    public static Exception Refuse(string product, string licenseName)
    {
        var path = string.IsNullOrEmpty(licenseName) ? "(none)" : licenseName;
        return File.Exists(licenseName)
            ? new InvalidOperationException($"{product}: the licence '{path}' cannot be validated; running without a licence.")
            : new FileNotFoundException($"{product}: licence file '{path}' not found; running without a licence.", licenseName);
    }
}
