/*
 * Tests the NotificationCenter client against a throwaway HTTP listener on a loopback port. Listen
 * finds a free port and starts an HttpListener on it. FirstRequest answers the first incoming
 * request with 200 and returns that request's path and body. Each test starts FirstRequest before
 * sending anything, then checks how receivers, title and hidden fields appear in the published
 * JSON.
 */
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using Cyriren.Integration;

namespace Demands.Tests.Integration;

public class NotificationCenterTests
{
    [Fact]
    public async Task SendNotification_PublishesOneNotificationPerReceiverStampedWithTheApplication()
    {
        using var listener = Listen(out var host);
        // This is started before the send so the listener is already waiting, and awaiting it
        // later yields the first request only.
        var received = FirstRequest(listener);

        var center = NotificationCenter.Build("Demands", host);
        // "ivanov" is passed twice, yet two notifications are expected, one per distinct receiver.
        // Hidden fields come out under CustomFields with key and value lower-cased, so "AB-42"
        // becomes "ab-42".
        await center.SendNotification(o => o.Recivers("ivanov", "petrov", "ivanov").Title("Новый документ")
            .HiddenFields(h => h["DocumentId"] = "AB-42"));

        var (path, json) = await received;
        Assert.Equal("/api/v2/notifications/publish", path);
        var notifications = JsonDocument.Parse(json).RootElement.GetProperty("Notifications").EnumerateArray().ToList();
        // Order() makes the check independent of the order in which the receivers are published.
        Assert.Equal(["ivanov", "petrov"], notifications.Select(n => n.GetProperty("ReceiverUserLogin").GetString()).Order());
        Assert.All(notifications, n =>
        {
            Assert.Equal("Demands", n.GetProperty("ApplicationName").GetString());
            Assert.Equal("Новый документ", n.GetProperty("Title").GetString());
            Assert.Equal("ab-42", n.GetProperty("CustomFields").GetProperty("documentid").GetString());
        });
    }

    [Fact]
    public async Task SendNotification_WithoutReceivers_SendsNothing()
    {
        using var listener = Listen(out var host);
        var received = FirstRequest(listener);

        var center = NotificationCenter.Build("Demands", host);
        await center.SendNotification(o => o.Title("nobody"));
        // Sent after it, this one is the first thing the center receives.
        await center.SendNotification(o => o.Recivers("petrov").Title("somebody"));

        var (_, json) = await received;
        var notifications = JsonDocument.Parse(json).RootElement.GetProperty("Notifications").EnumerateArray();
        // Only one request is ever read, so if the call without receivers had sent anything, its
        // title "nobody" would be what arrived here.
        Assert.Equal(["somebody"], notifications.Select(n => n.GetProperty("Title").GetString()));
    }

    private static HttpListener Listen(out string host)
    {
        // Binding to port 0 makes the OS pick a free port. The socket is stopped right away so
        // HttpListener can take that port.
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        var port = ((IPEndPoint)socket.LocalEndpoint).Port;
        socket.Stop();
        host = $"http://127.0.0.1:{port}/";
        var listener = new HttpListener();
        listener.Prefixes.Add(host);
        listener.Start();
        return listener;
    }

    private static Task<(string Path, string Body)> FirstRequest(HttpListener listener) => Task.Run(async () =>
    {
        var context = await listener.GetContextAsync();
        using var reader = new StreamReader(context.Request.InputStream);
        var body = await reader.ReadToEndAsync();
        context.Response.StatusCode = 200;
        context.Response.Close();
        return (context.Request.Url!.AbsolutePath, body);
    });
}
