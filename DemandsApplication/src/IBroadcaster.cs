/*
 * Sends a push message DTO asynchronously, returning a task to await.
 */
using System.Threading.Tasks;
using Demands.Application.View.DTO.Push;

namespace Demands.Application
{
    public interface IBroadcaster
    {
        Task Send(PushMessageViewDTO message);
    }
}
