/*
 * Base for controls that also carry an optional text message.
 */
namespace ZenleNia;

public abstract class FieldControlDTO : ControlDTO
{
    public FieldControlMessage Message { get; set; }
}
