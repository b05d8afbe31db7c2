namespace Demands.Core.Data.DTO.Commands.Documents;

/// <summary>
/// Data form of a request to postpone a deadline.
/// </summary>
public class RequestDeadlinePostponementDocumentCommandDataDTO : EntityDataDTO
{
    public DateTime? NewDeadline { get; set; }
    public string Comment { get; set; }
}
