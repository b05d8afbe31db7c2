namespace Demands.DTO.Command;

/// <summary>
/// Sends the document for approval; with <see cref="CreateCommand"/> the document is created
/// (and its card filled) first, in the same transaction.
/// </summary>
public class SendToApprovementDemandCommandApiDTO : DocumentCommandApiDTO
{
    public string Comment { get; set; }

    public CreateDemandCommandApiDTO CreateCommand { get; set; }
}
