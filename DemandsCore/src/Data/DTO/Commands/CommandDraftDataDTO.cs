namespace Demands.Core.Data.DTO.Commands;

/// <summary>
/// A saved, unsent command for a document.
/// </summary>
public class CommandDraftDataDTO : EntityDataDTO
{
    /// <summary>Name of the command type, resolved back through the command type name resolver.</summary>
    public string CommandType { get; set; }
    /// <summary>The command in its data form, serialized.</summary>
    public string ValueJson { get; set; }
    public ProfileDataDTO Author { get; set; }
    public Guid DocumentId { get; set; }
    public DateTime CreateTime { get; set; }
    public DateTime LastEditTime { get; set; }
}
