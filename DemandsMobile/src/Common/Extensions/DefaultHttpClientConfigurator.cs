using System;
using System.Net.Http;

namespace Demands.Mobile.Common.Extensions
{
    /// <summary> стандартный конфигуратор для http клиента </summary>
    public class DefaultHttpClientConfigurator : IHttpClientConfigurator
    {
        /// <summary> заполняет свойства HttpClient </summary>
        /// <param name="client"> http клиент </param>
        public void Configure(HttpClient client)
        {
            // Every client configured here gives up after 30 seconds, replacing HttpClient's
            // default timeout of 100 seconds.
            client.Timeout = TimeSpan.FromSeconds(30);
        }
    }
}
