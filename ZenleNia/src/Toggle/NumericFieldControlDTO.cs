/*
 * Numeric input control; Min and Max are plain ints that default to zero.
 */
namespace ZenleNia.Toggle;

public class NumericFieldControlDTO : ControlDTO, INumericFieldOptions
{
    public string Label { get; set; }
    public string Placeholder { get; set; }

    public int Min { get; set; }
    public int Max { get; set; }
}
