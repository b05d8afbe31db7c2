using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Signatures;

public class PreapprovementSlotDataDTO : SignatureSlotDataDTO
{
    /// <summary>The preapprovement slot this one was requested from, within the same approvement slot.</summary>
    public Guid? ParentId { get; set; }
    public PreapprovementState PreapprovementState { get; set; }
    public DateTime? StartDate { get; set; }
    public string Comment { get; set; }
}
