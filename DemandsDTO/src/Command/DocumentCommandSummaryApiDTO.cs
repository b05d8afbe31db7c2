namespace Demands.DTO.Command;

/// <summary>
/// A document command with no public API form of its own, as the history and the executable
/// commands list it: its type (named like a form of its own would be), document, profile and
/// comment (null when the command has none). Not a command the client can send.
/// </summary>
public class DocumentCommandSummaryApiDTO : DocumentCommandApiDTO
{
    private readonly string _type;

    internal DocumentCommandSummaryApiDTO(Type commandType)
    {
        _type = commandType.Name + "ApiDTO";
    }

    public override string Type => _type;

    public string Comment { get; set; }
}
