/*
 * Dropdown control with a message; Items starts as an empty list, and each item pairs a Name with
 * a Value.
 */
namespace ZenleNia.Toggle;

public class DropdownControlDTO : FieldControlDTO, IDropdownOptions
{
    public string Label { get; set; }
    public string Placeholder { get; set; }
    public List<DropdownItemDTO> Items { get; set; } = new List<DropdownItemDTO>();
}

public class DropdownItemDTO
{
    public string Name { get; set; }
    public string Value { get; set; }
}
