/*
 * Toggle control whose only own setting is a label; ControlBuilder binds it to bool properties.
 */
namespace ZenleNia.Toggle;

public class IToggleOptions
{
    public string Label { get; set; }
}

public class ToggleControlDTO : ControlDTO
{
    public string Label { get; set; }
}
