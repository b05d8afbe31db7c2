/*
 * Talks to the notification center's HTTP API under api/v2/notifications. Subscribe and
 * unsubscribe post JSON directly and throw when the status is not a success. Publish instead
 * queues its notifications in a batch worker and waits on a completion source. PublishBatch is the
 * worker's callback: it merges every queued request into one publish call and completes each
 * waiting caller with the shared outcome.
 */
using Cyriren.Integration.Notifications.Api;
using Cyriren.Workers;

namespace Cyriren.Integration.Notifications;

internal sealed class NotificationCenterWebApi : INotificationCenterApi
{
    private readonly BatchWorker<PublicationTask> _publicationBatchWorker;
    private readonly HttpClient _httpClient;

    /// <summary>
    /// The default client sends the current process's default credentials with each request.
    /// </summary>
    private static readonly Func<HttpClient> _defaultHttpClient = () =>
    {
        HttpClientHandler httpClientHandler = new()
        {
            UseDefaultCredentials = true
        };
        HttpClient httpClient = new(httpClientHandler);
        return httpClient;
    };

    public NotificationCenterWebApi(string host, Guid? apiKey) : this(host, apiKey, _defaultHttpClient())
    {
        _publicationBatchWorker = new BatchWorker<PublicationTask>(PublishBatch, 0);
    }

    public NotificationCenterWebApi(string host, Guid? apiKey, HttpClient httpClient)
    {
        if (string.IsNullOrWhiteSpace(host)) throw new ArgumentNullException(nameof(host));

        _httpClient = httpClient;
        _httpClient.BaseAddress = new Uri(host);
        // Each request must finish within one minute, including a merged publish batch.
        _httpClient.Timeout = TimeSpan.FromMinutes(1);
        
        // The key goes out as a default header on every request. Without a key, no header is
        // added.
        if (apiKey.HasValue) _httpClient.DefaultRequestHeaders.Add("NotificationCenter-ApiKey", apiKey.ToString());
    }

    public async Task Publish(PublishRequest request, CancellationToken cancellationToken)
    {
        var tcs = new TaskCompletionSource<bool>();
        _publicationBatchWorker.Enqueue(new PublicationTask
        {
            Notifications = request.Notifications,
            CancellationToken = cancellationToken,
            TaskCompletion = tcs
        });
        // The caller resumes only when PublishBatch completes this source. Its task therefore
        // reflects the batched request's success, cancellation or failure.
        await tcs.Task;
    }

    public async Task Subscribe(SubscribeRequest request, CancellationToken ct = default)
    {
        var requestUrl = "api/v2/notifications/subscribe";
        var result = await _httpClient.PostAsJsonAsync(requestUrl, request, ct);
        result.EnsureSuccessStatusCode();
    }
    public async Task Unsubscribe(UnsubscribeRequest request, CancellationToken ct = default)
    {
        var requestUrl = "api/v2/notifications/unsubscribe";
        var result = await _httpClient.PostAsJsonAsync(requestUrl, request, ct);
        result.EnsureSuccessStatusCode();
    }

    private async Task PublishBatch(List<PublicationTask> tasks)
    {
        if (tasks.Count == 0) return;

        var notifications = new List<Notification>();
        foreach (var task in tasks)
        {
            notifications.AddRange(task.Notifications);
        }

        var apiRequest = new PublishRequest
        {
            Notifications = notifications.ToArray()
        };

        try
        {
            var requestUrl = "api/v2/notifications/publish";
            // CancellationToken.None is used because one request carries the notifications of many
            // callers. An HttpClient timeout still arrives as TaskCanceledException below.
            var result = await _httpClient.PostAsJsonAsync(requestUrl, apiRequest, CancellationToken.None);
            result.EnsureSuccessStatusCode();
            foreach (var request in tasks)
                request.TaskCompletion.TrySetResult(true);
        }
        catch (TaskCanceledException)
        {
            // Cancellation, including the timeout, cancels the task of every caller in the batch.
            foreach (var request in tasks)
                request.TaskCompletion.TrySetCanceled();
        }
        catch (Exception ex)
        {
            // Any other failure, including the status check, is set on every caller, so one
            // rejected request fails the whole batch.
            foreach (var request in tasks)
                request.TaskCompletion.TrySetException(ex);
        }
    }

    private class PublicationTask
    {
        public Notification[] Notifications { get; set; } = default!;
        public CancellationToken CancellationToken { get; set; }
        public TaskCompletionSource<bool> TaskCompletion { get; set; } = default!;
    }
}
