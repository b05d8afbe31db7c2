namespace Demands.Tablet
{
    using System.Net.Http;

    /// <summary>
    /// Конфигурация клиентского сервиса DemandsClientService
    /// </summary>
    public class DemandsClientTabletConfig
    {
        /// <summary>
        /// Адрес web-сервиса
        /// </summary>
        internal string Host { get; set; }

        /// <summary>
        /// Наименование приложения, использующего функциональность API
        /// </summary>
        internal string Application { get; set; }

        /// <summary>
        /// Путь к контроллерам API
        /// </summary>
        internal readonly string ApiPath = "tablet/api/v1/";

        /// <summary>
        /// Получить или задать HttpClient, через который будут осуществляться вызовы API.
        /// Если этого не сделать, будет использован тот, который автоматически создается.
        /// </summary>
        internal HttpClient HttpClient { get; set; }

        /// <summary>
        /// Передать экземпляр HttpClient, который будет использовать этот сервис для осуществления вызовов API.
        /// </summary>
        /// <param name="httpClient">Экземпляр. DemandsClientHttpService всегда создает новый с использованием
        /// креденшелов окружения. Там для отправки запросов используется этот экземпляр. Если его не передать, будет
        /// создан новый экземпляр. Могут быть специфичные случаи, когда реиспользование этого экземпляра может быть выгодным:
        /// например, если в рамках сессии пользователь может обращаться к API, а в каждом запросе по кускам докачивать файлы
        /// другого API, можно сэкономить на том, что дорогостоящий коннект к дополнительному API подтянется из пула и при
        /// этом не изменит state экземпляра, через который работает клиент. Во всех остальных случаях НЕ РЕКОМЕНДУЕТСЯ пробрасывать
        /// экземпляр, используемый этим сервисом для осуществления вызовов в веб-сервис Демандсов: это может привести к непредвиденным
        /// негативным последствиям.</param>
        /// <returns><see cref="DemandsClientTabletConfig"/> для удобного написания конфигурации через билдер</returns>
        public DemandsClientTabletConfig SetHttpClient(System.Net.Http.HttpClient httpClient)
        {
            // Fluent setter that returns the same config instance so calls can be chained inside
            // the constructor lambda. Passing null here leaves the service to create its own
            // default client with environment credentials.
            this.HttpClient = httpClient;
            return this;
        }

        /// <summary>
        /// Задать web-адрес для подключения к API
        /// </summary>
        /// <param name="hostUrl">Адрес API</param>
        /// <returns><see cref="DemandsClientTabletConfig"/> для удобного написания конфигурации через билдер</returns>
        public DemandsClientTabletConfig ConnectToHost(string hostUrl)
        {
            // The value is stored as given, with no trailing-slash normalisation; the only check
            // the service makes is that it is not null.
            Host = hostUrl;
            return this;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        internal DemandsClientTabletConfig()
        {
            // Default application name, so that the service constructor's null check on
            // Application passes even when the configuration lambda never touches it.
            Application = "DemandsDesktop";
        }
    }
}
