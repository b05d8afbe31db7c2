namespace Demands.Web;

/// <summary>
/// Marks a controller of the site API (the browser front end). Its actions are refused (403) to
/// callers of the public portal application (see <c>DemandsAuthorizationFilter</c>).
/// </summary>
public interface IViewController
{
}
