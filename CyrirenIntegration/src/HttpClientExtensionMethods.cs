/*
 * Serializes any value to JSON with default System.Text.Json settings, posts it as a UTF-8
 * application/json body and returns the response task without awaiting it.
 */
using System.Text.Json;
using System.Text;

namespace Cyriren.Integration;

internal static class HttpClientExtensionMethods
{
    public static Task<HttpResponseMessage> PostAsJsonAsync<T>(this HttpClient httpClient,
        string requestUrl,
        T data,
        CancellationToken token)
    {
        var json = JsonSerializer.Serialize(data);
        var content = new StringContent(json, Encoding.UTF8, "application/json");
        var result = httpClient.PostAsync(requestUrl, content, token);
        return result;
    }
}
