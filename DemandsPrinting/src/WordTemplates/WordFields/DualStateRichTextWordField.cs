namespace Demands.Printing.WordTemplates.WordFields;

/// <summary>
/// Представляет RTF/HTML-component со значением, чьи swich-контролы управляют
/// отображением двух возможных значений, и title-контрола возможных значений
/// </summary>
public sealed record DualStateRichTextWordField : IWordField
{
    /// <summary>
    /// Decides which of the two values is shown; the fields below hold the titles of the two switch
    /// controls.
    /// </summary>
    public bool UseAlternativeValue { get; init; }
    public string MainControlTitle { get; init; }
    public string AlternativeControlTitle { get; init; }
    public string Title { get; init; }
}
