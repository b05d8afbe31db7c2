/*
 * Posts a DTO as JSON to a web hook URL through one HttpClient, whose handler sends the process's
 * default credentials. Nothing is sent when the configuration is disabled. Otherwise the DTO is
 * attached to the logging scope and success is logged. Any failure, including a non-success status
 * code, is logged and rethrown.
 */
using Demands.Common;
using Demands.Core.Configurations;
using Microsoft.Extensions.Logging;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Demands.Application
{
	public class WebHooker : IWebHooker, IDisposable
	{
		private readonly WebHooksConfiguration _config;
		private readonly HttpClient _httpClient;
		private readonly IJsonSerializer _jsonSerializer;
		private readonly ILogger _logger;

		public async Task Send(string url, object dto)
		{
			if (_config.Disabled) return;

			using var _ = _logger.BeginScope("{@Message}", dto);

			try
			{
				var content = new StringContent(_jsonSerializer.Serialize(dto));
				content.Headers.ContentType = new("application/json");

				using var response = await _httpClient.PostAsync(url, content);
				response.EnsureSuccessStatusCode();

				_logger.LogInformation("WebHook {@URL} done", url);
			}
			catch (Exception e)
			{
				_logger.LogError(e, "WebHook {@URL} failed", url);
				throw;
			}
		}

		public void Dispose()
		{
			// Disposing the client also disposes the handler created in the constructor.
			_httpClient?.Dispose();
		}

		public WebHooker(WebHooksConfiguration config, IJsonSerializer jsonSerializer, ILogger<WebHooker> logger)
		{
			_config = config;
			_jsonSerializer = jsonSerializer;
			_logger = logger;

			var httpClientHandler = new HttpClientHandler()
			{
				UseDefaultCredentials = true
			};


			this._httpClient = new HttpClient(httpClientHandler);
		}
	}
}
