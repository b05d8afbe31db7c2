namespace Demands.Core.Data.DTO.Commands.Documents;

/// <summary>
/// Data form of a request to postpone a deadline.
/// </summary>
public class RequestDeadlinePostponementDocumentCommandDataDTO : EntityDataDTO
{
}
