/*
 * Dropdown options contract that exposes only the list of items.
 */
namespace ZenleNia.Toggle;

public interface IDropdownOptions
{
    List<DropdownItemDTO> Items { get; set; }
}
