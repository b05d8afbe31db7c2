using System.Text;

namespace Demands.Core.Model.Organization;

/// <summary>
/// An employee's facsimile (image of the handwritten signature), stored as the bytes of an HTML/SVG
/// fragment. Sizes are in millimetres; the baseline is measured from the top of the image.
/// </summary>
public class Facsimile
{
    public byte[] Value { get; set; }

    /// <summary>The stored bytes read as UTF-8 text; null when there is no value.</summary>
    public string ValueAsHtml => Value == null ? null : Encoding.UTF8.GetString(Value);

    public double Width { get; set; }
    public double Height { get; set; }
    public double Baseline { get; set; }
}
