namespace Demands.Services.LanguageUtils;

public interface ITextDiffService
{
    /// <summary>The new text with the changes from the old one marked up (HTML).</summary>
    string Diff(string oldText, string newText);
}
