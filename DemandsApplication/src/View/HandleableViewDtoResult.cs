namespace Demands.Application.View
{
    /// <summary>A view object returned by a handler, as the handler's result.</summary>
    public class HandleableViewDtoResult<TViewDTO>
    {
    }
}
