namespace Demands.Core.Converters.Commands;

/// <summary>
/// A document command as the history keeps it (<see cref="DTOConverterMark.Default"/>): each value
/// of the command by property name, as JSON text; an entity is kept by its id (a list of them by
/// their ids).
/// </summary>
public class DocumentCommandDTO
{
    public Dictionary<string, string> Values { get; set; } = new();
}
