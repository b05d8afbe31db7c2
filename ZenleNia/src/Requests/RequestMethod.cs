/*
 * HTTP verb names as string constants for HttpRequest.Method.
 */
namespace ZenleNia.Requests;

public static class RequestMethod
{
    public const string GET = "GET";
    public const string POST = "POST";
    public const string PUT = "PUT";
    public const string DELETE = "DELETE";
    public const string PATCH = "PATCH";
}
