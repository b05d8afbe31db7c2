namespace Demands.DTO.Command;

/// <summary>
/// A command on a document in the public API, sent under its type name.
/// </summary>
public abstract class DocumentCommandApiDTO : ApiDTO
{
    public Guid DocumentId { get; set; }

    /// <summary>The profile of the user in which the command is executed.</summary>
    public Guid ProfileId { get; set; }

    /// <summary>The command's type name, as the client sends it.</summary>
    public virtual string Type => GetType().Name;
}
