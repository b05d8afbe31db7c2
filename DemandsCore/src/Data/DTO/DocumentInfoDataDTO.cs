namespace Demands.Core.Data.DTO;

/// <summary>
/// Short identification of a document: id, number, title and type.
/// </summary>
public class DocumentInfoDataDTO : EntityDataDTO
{
    public string Title { get; set; }
    public string Number { get; set; }
    public Guid TypeId { get; set; }
    public Dictionary<string, string> CustomFields { get; set; } = new();
}
