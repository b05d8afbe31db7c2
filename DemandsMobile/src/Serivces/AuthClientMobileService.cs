using Demands.Mobile.DTO.User;
using System.Threading.Tasks;
using Demands.Mobile.Common;

namespace Demands.Mobile.Serivces;

/// <summary>
/// Area is null because auth calls go to the routes and butler paths, not to an area of the mobile
/// API.
/// </summary>
public class AuthClientMobileService : ClientMobileService
{
    protected override string Area => null;

    public AuthClientMobileService(DemandsClientMobileService context) : base(context)
    {
    }

    /// <summary>
    /// ОТПРАВИТЬ ЗАПРОС НА РЕГИСТРАЦИЮ.
    /// После регистрации, пользователь становится неактивным в Butler.
    /// Только после того, как администратор сервиса подтвердит эту заявку, пользователь сможет подключиться к Butler.
    /// </summary>
    /// <param name="dto">DTO для регистрации</param>
    /// <returns></returns>
    public async Task Register(RegisterMobileDTO dto)
    {
        // Every auth call first fetches the routes, so each call costs two requests. If the routes
        // request fails, nothing is posted.
        var routes = await GetButlerRoutes();
        // The request URI is just the method name, posted under "butler/{routes.Mobile}/".
        await Context.SafePostJsonAsync(nameof(Register), dto, $"butler/{routes.Mobile}/");
    }

    /// <summary>
    /// АВТОРИЗОВАТЬСЯ В СИСТЕМЕ
    /// В случае успеха будет проверен кэш подключений. В том случае, если пользователь уже подключён, он получит ошибку о том, что уже подключен.
    /// В случае успеха к базе также добавится подключение этого пользователя.
    /// </summary>
    /// <param name="dto"></param>
    /// <returns></returns>
    public async Task Login(UserLoginMobileDTO dto)
    {
        var routes = await GetButlerRoutes();
        await Context.SafePostJsonAsync(nameof(Login), dto, $"butler/{routes.Mobile}/");
    }

    /// <summary>
    /// ЗАПРОСИТЬ ВОССТАНОВЛЕНИЕ ПАРОЛЯ
    /// </summary>
    /// <param name="dto"></param>
    /// <returns></returns>
    public async Task RequestPasswordReset(RequestPasswordResetMobileDTO dto)
    {
        var routes = await GetButlerRoutes();
        await Context.SafePostJsonAsync(nameof(RequestPasswordReset), dto, $"butler/{routes.Mobile}/");
    }

    /// <summary>
    /// ВЫПОЛНИТЬ ВОССТАНОВЛЕНИЕ ПАРОЛЯ
    /// </summary>
    /// <param name="dto"></param>
    /// <returns></returns>
    public async Task<AuthenticationResultMobileDTO> ResetPassword(ResetPasswordMobileDTO dto)
    {
        var routes = await GetButlerRoutes();
        return await Context.SafePostJsonAsync<AuthenticationResultMobileDTO>(nameof(ResetPassword), dto, $"butler/{routes.Mobile}/");
    }

    /// <summary>
    /// Reads the route table from "api/v2/client/routes" on the same host.
    /// </summary>
    private async Task<ButlerRoutes> GetButlerRoutes()
    {
        return await Context.SafeGetJsonAsync<ButlerRoutes>($"routes", path: "api/v2/client/");
    }
}
