using Demands.Tablet.Common;
using Demands.Tablet.DTO;
using System.Threading.Tasks;

namespace Demands.Tablet.Services
{
    /// <summary>
    /// Сервис API авторизации
    /// </summary>
    public class AuthClientTabletService : ClientTabletService
    {

        /// <summary>
        /// Конструктор
        /// </summary>
        public AuthClientTabletService(DemandsClientTabletService context) : base(context) { }


        /// <summary>
        /// Получить тип аутентификации, используемый сервером
        /// </summary>
        public async Task<AuthenticationType> GetAuthenticationType()
        {
            // The tablet route segment is fetched from the server on every call, so each auth
            // request costs two round trips.
            var routes = await GetButlerRoutes();
            return await Context.SafeGetJsonAsync<AuthenticationType>(
                requestUri: "getAuthenticationType",
                path: $"butler/{routes.Tablet}/");
        }

        /// <summary>
        /// Войти в систему
        /// </summary>
        /// <param name="dto">DTO с параметрами логина</param>
        public async Task Login(UserLoginTabletDTO dto)
        {
            // Login posts the credentials in the request body as JSON to the butler tablet route.
            var routes = await GetButlerRoutes();
            await Context.SafePostJsonAsync(
                    requestUri: "login",
                    content: dto,
                    path: $"butler/{routes.Tablet}/");
        }

        /// <summary>
        /// Войти в систему при доменной аутентификации
        /// </summary>
        public async Task LoginViaNegotiate()
        {
            var routes = await GetButlerRoutes();
            // No content is posted; with the default client, authentication comes from the
            // handler's default credentials.
            await Context.SafePostJsonAsync(
                    requestUri: "loginViaNegotiate",
                    path: $"butler/{routes.Tablet}/");
        }

        /// <summary>
        /// Выйти из системы
        /// </summary>
        public async Task Logout() =>
            await Context.SafePostJsonAsync(
                    requestUri: "logout",
                    path: "api/v2/user/");

        /// <summary>
        /// Получить урлы butler-а
        /// </summary>
        private async Task<ButlerRoutes> GetButlerRoutes() =>
            await Context.SafeGetJsonAsync<ButlerRoutes>(
                requestUri: "routes",
                path: "api/v2/client/");
    }
}
