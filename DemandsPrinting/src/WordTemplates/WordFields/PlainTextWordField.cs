namespace Demands.Printing.WordTemplates.WordFields;

/// <summary>
/// Представляет Text-component со значением 
/// </summary>
public sealed record PlainTextWordField(string Title, string Value) : IWordField
{
    public string Title { get; init; } = Title;
    /// <summary>
    /// The setter is internal so the service can swap a blank value for the default text.
    /// </summary>
    public string Value { get; internal set; } = Value;
}
