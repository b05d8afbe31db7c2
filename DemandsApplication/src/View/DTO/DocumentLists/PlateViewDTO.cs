/*
 * A two-line display element with a title and subtitle. Unlike its neighbours, it does not derive
 * from ViewDTO.
 */
namespace Demands.Application.View.DTO.DocumentLists;

public class PlateViewDTO
{
    public string Title { get; set; }

    public string Subtitle { get; set; }
}
