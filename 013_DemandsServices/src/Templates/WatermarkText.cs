namespace Demands.Services.Templates;

/// <summary>
/// Text of a watermark in up to three lines: the first and third are drawn along the page edges,
/// the second across the middle. Empty lines are not drawn.
/// </summary>
public class WatermarkText
{
    public string FirstLine { get; set; }

    public string SecondLine { get; set; }

    public string ThirdLine { get; set; }

    /// <summary>The non-empty lines, top to bottom.</summary>
    public IEnumerable<string> GetAllLines() =>
        new[] { FirstLine, SecondLine, ThirdLine }.Where(x => !string.IsNullOrEmpty(x));

    /// <summary>The non-empty edge lines (first and third).</summary>
    public IEnumerable<string> GetFirstAndThirdLines() =>
        new[] { FirstLine, ThirdLine }.Where(x => !string.IsNullOrEmpty(x));

    public override string ToString() => string.Join(" / ", GetAllLines());
}
