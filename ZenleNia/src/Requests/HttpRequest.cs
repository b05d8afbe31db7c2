/*
 * Describes an HTTP call; the new() constraint lets the constructor create Data, so it starts
 * non-null.
 */
namespace ZenleNia.Requests;

public class HttpRequest<TData> where TData : new()
{
    public string Url { get; set; }
    public string Method { get; set; }
    public TData Data { get; set; }

    public HttpRequest()
    {
        Data = new TData();
    }
}
