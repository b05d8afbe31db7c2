namespace Demands.Services;

/// <summary>Cleans HTML that users send.</summary>
public interface IHtmlSanitizer
{
    /// <summary>The HTML without scripts and other unsafe markup.</summary>
    string Sanitize(string html);

    /// <summary>The text with HTML special characters escaped.</summary>
    string EscapeHtml(string text);
}
