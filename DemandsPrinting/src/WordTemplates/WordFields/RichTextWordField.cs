/*
 * Rich-text field with a title, a value and optional CSS; the value and CSS can be set only within
 * this assembly.
 */
namespace Demands.Printing.WordTemplates.WordFields;

/// <summary>
/// Представляет RTF/HTML-component со значением 
/// </summary>
public sealed record RichTextWordField(string Title, string Value, string? CssStyles = null) : IWordField
{
    public string Title { get; init; } = Title;
    public string Value { get; internal set; } = Value;
    public string? CssStyles { get; internal set; } = CssStyles;
}
