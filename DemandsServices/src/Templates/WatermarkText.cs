namespace Demands.Services.Templates;

/// <summary>
/// Text of a watermark in up to three lines: the first and third are drawn along the page edges,
/// the second across the middle. An empty line measures as nothing and is not drawn.
/// </summary>
public class WatermarkText
{
    public string FirstLine { get; set; }

    public string SecondLine { get; set; }

    public string ThirdLine { get; set; }

    /// <summary>The three lines, top to bottom, empty ones included.</summary>
    public IEnumerable<string> GetAllLines() => [FirstLine, SecondLine, ThirdLine];

    /// <summary>The edge lines (first and third), empty ones included.</summary>
    public IEnumerable<string> GetFirstAndThirdLines() => [FirstLine, ThirdLine];

    public override string ToString() => string.Join(" / ", GetAllLines().Where(x => !string.IsNullOrEmpty(x)));
}
