namespace Demands.Core.Data.DTO;

/// <summary>
/// A template for creating documents on a schedule.
/// </summary>
public class PeriodicDocumentDataDTO : EntityDataDTO
{
    public ProfileDataDTO AuthorProfile { get; set; }
    public DocumentBlueprintDataDTO Blueprint { get; set; }
    public PeriodicDocumentScheduleDataDTO Schedule { get; set; }
    public bool IsDeleted { get; set; }
    /// <summary>Null until the first document is created.</summary>
    public DateTime? LastCreateTime { get; set; }
}
