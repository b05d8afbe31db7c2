/*
 * Holds read-only collections of vertical and horizontal offsets. Each offset is a pair of
 * settable margins, top and bottom or left and right, filled from its primary constructor.
 */
namespace Demands.Printing.Watermarks;

internal class WatermarkPatternState
{
    public IReadOnlyCollection<YOffset> YOffsets { get; init; }

    public IReadOnlyCollection<XOffset> XOffsets { get; init; }

    public class YOffset(double topMargin, double bottomMargin)
    {
        public double TopMargin { get; set; } = topMargin;

        public double BottomMargin { get; set; } = bottomMargin;
    }

    public class XOffset(double leftMargin, double rightMargin)
    {
        public double LeftMargin { get; set; } = leftMargin;

        public double RightMargin { get; set; } = rightMargin;
    }
}
