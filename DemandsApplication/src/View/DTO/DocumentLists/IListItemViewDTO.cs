/*
 * Empty marker interface; ListItemGroupViewDTO.Items holds any type implementing it, such as
 * TaskListItemViewDTO.
 */
namespace Demands.Application.View.DTO.DocumentLists;

public interface IListItemViewDTO
{
}
