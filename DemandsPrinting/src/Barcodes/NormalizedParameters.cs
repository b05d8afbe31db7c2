/*
 * Holds a width, a height, an Aspose.Pdf Rotation and a landscape flag, all set only through
 * object initializers.
 */
using Aspose.Pdf;

namespace Demands.Printing.Barcodes;

internal class NormalizedParameters
{
    public double Width { get; init; }

    public double Height { get; init; }

    public Rotation ParallelRotation { get; init; }

    public bool IsRenderedAsLandscape { get; init; }

    public NormalizedParameters()
    {
    }
}
