using Demands.Tablet.Common.Extensions;
using Demands.Tablet.DTO;
using Demands.Tablet.DTO.Employee;
using Demands.Tablet.Services;
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Tablet
{
    /// <summary>
    /// Клиентский сервис, обеспечивающий функциональность для запросов к WEB-API для планшетов.
    /// </summary>
    public class DemandsClientTabletService : IHttpServiceOptions
    {
        /// <summary>
        /// Сервис, предоставляющий API для вызовов и работы с файлами
        /// </summary>
        private IHttpService HttpService { get; }
        
        /// <summary>
        /// Конфигурация сервиса
        /// </summary>
        public DemandsClientTabletConfig Config { get; }

        /// <summary>
        /// Id Профиля
        /// </summary>
        public Guid? ProfileId { get; private set; }

        /// <summary>
        /// Id Сотрудника, в контексте которого производятся действия.
        /// Если его не задавать, то будет использоваться основное назначение текущего пользователя.
        /// </summary>
        public Guid? ImpersontateId { get; private set; }

        /// <summary>
        /// Подключить имперсонификацию
        /// </summary>
        /// <param name="employeeId">Id сотрудника</param>
        /// <returns></returns>
        public DemandsClientTabletService Impersonate(Guid employeeId)
        {
            // Only the employee id is stored here; ProfileId is left unchanged, so a profile set
            // earlier stays in effect until RemoveImpersonation clears it.
            ImpersontateId = employeeId;
            return this;
        }
        
        /// <summary>
        /// Отключить имперсонификацию
        /// </summary>
        public DemandsClientTabletService RemoveImpersonation()
        {
            // When no impersonation is active this is a no-op, and in that case ProfileId is kept
            // rather than cleared.
            if (ImpersontateId.HasValue)
            {
                ImpersontateId = null;
                // The profile is cleared together with the impersonation, so any profile set while
                // impersonating does not carry over to the user's own context.
                ProfileId = null;
            }
            return this;
        }

        /// <summary>
        /// Передать прфоиль, в контексте которого будут производиться вызовы
        /// </summary>
        /// <param name="profile">Профиль само назначение</param>
        public DemandsClientTabletService SetProfile(ProfileTabletDTO profile)
        {
            // Only the Id is kept; a null profile throws NullReferenceException here.
            ProfileId = profile.Id;
            return this;
        }
        
        /// <summary>
        /// Each wrapper passes this service as the options object, so the HTTP layer reads the
        /// current profile and impersonation state at call time.
        /// </summary>
        internal async Task<T> SafeGetJsonAsync<T>(string requestUri, string path = null, CancellationToken? token = null) =>
            await HttpService.SafeGetJsonAsync<T>(this, requestUri, path, token);

        internal async Task SafePostJsonAsync(string requestUri, object content = null, string path = null, CancellationToken? token = null) =>
            await HttpService.SafePostJsonAsync(this, requestUri, content, path, token);

        internal async Task<T> SafePostJsonAsync<T>(string requestUri, object content = null, string path = null, CancellationToken? token = null) =>
            await HttpService.SafePostJsonAsync<T>(this, requestUri, content, path, token);

        internal async Task<T> UploadAsync<T>(string requestUri, string fileName, Stream fileBody, string path = null, CancellationToken? token = null) =>
            await HttpService.UploadAsync<T>(this, requestUri, fileName, fileBody, path, token);

        internal async Task<FileTabletDTO> DownloadAsync(string requestUri, string path = null, CancellationToken? token = null) =>
            await HttpService.DownloadAsync(this, requestUri, path, token);

        /// <summary>
        /// The default client authenticates with the process's Windows credentials, which is needed
        /// for the negotiate login path.
        /// </summary>
        private static HttpClient CreateDefaultHttpClient() => new HttpClient(new HttpClientHandler
        {
            UseDefaultCredentials = true
        });

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="buildConfig">Лямбда-функция конфигурирования</param>
        public DemandsClientTabletService(Action<DemandsClientTabletConfig> buildConfig)
        {
            var config = new DemandsClientTabletConfig();
            // A null lambda is allowed; Host then stays null and the check below throws.
            buildConfig?.Invoke(config);

            // The message string is passed as the paramName argument of ArgumentNullException, so
            // it appears as the parameter name rather than as the message.
            if (config.Host == null)
                throw new ArgumentNullException("Не указан host web сервиса");
            if (config.Application == null)
                throw new ArgumentNullException("Не указано приложение, использующее API");

            this.Config = config;

            // The created default client is written back into Config, so Config.HttpClient always
            // refers to the instance actually used for requests.
            HttpService = new HttpClientService(Config.HttpClient ?? (Config.HttpClient = CreateDefaultHttpClient()));

            // Sub-services are created after HttpService is assigned, because they take this
            // instance as their context.
            Auth = new AuthClientTabletService(this);
            Users = new UserClientTabletService(this);
            Documents = new DocumentClientTabletService(this);
            Scratches = new ScratchClientTabletService(this);
            OrgStructure = new OrgStructureClientTabletService(this);
        }

        /// <summary>
        /// Сервис по работе с аутентификацией и сессиями
        /// </summary>
        public AuthClientTabletService Auth { get; }

        /// <summary>
        /// Сервис по работе с пользовательской информацией
        /// </summary>
        public UserClientTabletService Users { get; }

        /// <summary>
        /// Сервис по работе с документами
        /// </summary>
        public DocumentClientTabletService Documents { get; }

        /// <summary>
        /// Сервис по работе с чертами и файлами
        /// </summary>
        public ScratchClientTabletService Scratches { get; }

        /// <summary>
        /// Сервис по работе с информацией об оргструктуре
        /// </summary>
        public OrgStructureClientTabletService OrgStructure { get; }
    }
}
