/*
 * Answers 400 with no body when the request Host differs from the host of the configured base URL,
 * and then skips the rest of the pipeline. The expected host is parsed once, in the constructor.
 * When no base URL is set, it stays null and every request passes through. The comparison is an
 * ordinal string match, and Request.Host.Host carries no port.
 */
using Demands.Core;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace Demands.Web.Common
{
	public class EnsureHostIsValidMiddleware
	{
		private readonly RequestDelegate _next;
		private readonly string _host;

		public async Task InvokeAsync(HttpContext context)
		{
			if (_host != null)
			{
				var host = context.Request.Host.Host;
				if (_host != host)
				{
					context.Response.StatusCode = 400;
					return;
				}
			}

			await _next(context);
		}

		private static string GetHost(DemandsConfiguration config)
		{
			if (!config.BaseUrl.IsNullOrEmpty())
			{
				return new Uri(config.BaseUrl).Host;
			}

			return null;
		}

		public EnsureHostIsValidMiddleware(RequestDelegate next, DemandsConfiguration demandsConfig, ILogger<EnsureHostIsValidMiddleware> logger)
		{
			_next = next;
			
			_host = GetHost(demandsConfig);
		}
	}
}
