namespace Demands.Core.Data.DTO;

/// <summary>
/// The appointments and org units a document is sent to for acquaintance.
/// </summary>
public class AcquaintanceDistributionDataDTO : DataDTO
{
    public List<Guid> AppointmentIds { get; set; } = new();
    public List<Guid> OrgUnitIds { get; set; } = new();
}
