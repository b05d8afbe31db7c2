namespace Demands.DTO;

/// <summary>
/// Where the signature of one slot is to be placed on a page of the printed document: a box with
/// its top-left corner at X, Y (points, from the page's top-left corner).
/// </summary>
public class SignatureRegionApiDTO : ApiDTO
{
    public Guid SlotId { get; set; }

    /// <summary>The page number in the PDF, from 1.</summary>
    public int PageNumber { get; set; }

    public double X { get; set; }

    public double Y { get; set; }

    public double Width { get; set; }

    public double Height { get; set; }

    public double PageWidth { get; set; }

    public double PageHeight { get; set; }
}
