/*
 * Avatar display data: an image URL and a name.
 */
namespace Demands.Application.View.DTO.DocumentLists;

public class AvatarViewDTO : ViewDTO
{
    public string Url { get; set; }

    public string Name { get; set; }
}
