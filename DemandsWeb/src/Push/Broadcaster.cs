/*
 * Pushes each message through the SignalR ServerHub to the group named after the message's
 * receiver.
 */
using Demands.Application;
using Demands.Application.View.DTO.Push;
using Microsoft.AspNetCore.SignalR;

namespace Demands.Web.Push;

/// <summary>
/// Notifies client about new messages
/// </summary>
public class Broadcaster : IBroadcaster
{
    private readonly IHubContext<ServerHub> _hubContext;

    public async Task Send(PushMessageViewDTO message)
    {
        // Only clients that have joined the group whose name is the receiver's id string get the
        // message.
        await _hubContext.Clients.Group(message.ReceiverId.ToString()).SendAsync("NotifyNewMessage", message);
    }

    public Broadcaster(IHubContext<ServerHub> hubContext)
    {
        _hubContext = hubContext;
    }
}
