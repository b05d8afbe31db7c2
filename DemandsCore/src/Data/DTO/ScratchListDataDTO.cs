/*
 * A set of scratches by one author, with create time and optional publish time.
 */
namespace Demands.Core.Data.DTO;

public class ScratchListDataDTO : EntityDataDTO
{
    public Guid AuthorEmployeeId { get; set; }
    public DateTime CreateTime { get; set; }
    public DateTime? PublishTime { get; set; }
    public List<ScratchDataDTO> Scratches { get; set; } = new();
}
