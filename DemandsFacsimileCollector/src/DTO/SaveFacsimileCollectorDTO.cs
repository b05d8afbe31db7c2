namespace Demands.FacsimileCollector.DTO;

/// <summary>
/// A facsimile the collector took for an employee: the bytes of its HTML/SVG fragment and its size
/// in millimetres (the baseline measured from the top of the image).
/// </summary>
public class SaveFacsimileCollectorDTO
{
    public Guid EmployeeId { get; set; }

    public byte[] Value { get; set; }

    public double Width { get; set; }

    public double Height { get; set; }

    public double Baseline { get; set; }
}
