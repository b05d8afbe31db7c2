/*
 * Posts an extraction request as JSON to api/extract and reads the JSON reply. Any exception
 * thrown while sending, reading or logging the result is logged and replaced by
 * ExtractTasksResponse.Failed, so callers receive Failed instead of an exception.
 */
using System.Net.Http.Json;

namespace Demands.Infrastructure.SoloAi;

internal class SoloAiClient(ILogger<SoloAiClient> logger, HttpClient httpClient)
{
    public async Task<ExtractTasksResponse> ExtractTasks(ExtractTasksRequest request, CancellationToken ct)
    {
        try
        {
            logger.LogInformation("Starting task extraction");
            var response = await httpClient.PostAsJsonAsync("api/extract", request, ct);
            var result = await response.Content.ReadFromJsonAsync<ExtractTasksResponse>(cancellationToken: ct);
            logger.LogInformation("Finishing task extraction with {TaskCount} items", result.Tasks.Length);
            return result;
        }
        catch (Exception e)
        {
            logger.LogError(e, "Fail to extract tasks");
            return ExtractTasksResponse.Failed;
        }
    }
}
