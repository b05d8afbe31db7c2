/*
 * Wraps two sanitizers from the Ganss.Xss library. Sanitize uses the library defaults with iframe
 * removed and the class attribute allowed. RemoveHtml allows no tags but keeps their content, so
 * markup is stripped and the text stays. EscapeHtml encodes the text instead of removing anything.
 */
using System.Text.Encodings.Web;
using Ganss.Xss;

namespace Demands.Infrastructure;

public class HtmlSanitizer : Demands.Services.IHtmlSanitizer
{
    private readonly global::Ganss.Xss.HtmlSanitizer _htmlSanitizer;
    private readonly global::Ganss.Xss.HtmlSanitizer _htmlRemover;

    public HtmlSanitizer()
    {
        _htmlSanitizer = new global::Ganss.Xss.HtmlSanitizer();
        _htmlSanitizer.AllowedTags.Remove("iframe");
        _htmlSanitizer.AllowedAttributes.Add("class");
        _htmlRemover = new global::Ganss.Xss.HtmlSanitizer();
        _htmlRemover.AllowedTags.Clear();
        // With every tag disallowed, KeepChildNodes keeps the inner content of removed elements,
        // so "<b>x</b>" becomes "x" instead of an empty string.
        _htmlRemover.KeepChildNodes = true;
    }

    public string Sanitize(string html) => _htmlSanitizer.Sanitize(html);

    public string RemoveHtml(string text) => _htmlRemover.Sanitize(text);

    public string EscapeHtml(string text) => HtmlEncoder.Default.Encode(text);

}
