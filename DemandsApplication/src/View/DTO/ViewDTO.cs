namespace Demands.Application.View.DTO;

/// <summary>
/// Base of the objects the web client is sent and sends: the view converters
/// (<see cref="ViewDTOExtensions"/>) convert only to and from these.
/// </summary>
public abstract class ViewDTO
{
}
