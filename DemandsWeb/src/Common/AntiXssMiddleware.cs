/*
 * Rejects JSON and XML request bodies that an HTML sanitizer would change, before the rest of the
 * pipeline runs. The body is buffered, read in full as UTF-8 and compared with its sanitized form.
 * Any difference logs the original body inside a scope and throws a validation exception.
 * Otherwise the stream is rewound, so later readers see the body from its start.
 */
using Demands.Services;
using Demands.Services.Exceptions;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Demands.Web.Common
{
	public class AntiXssMiddleware
	{
		private readonly RequestDelegate _next;
		private readonly IHtmlSanitizer _htmlSanitizer;
		private readonly ILogger<AntiXssMiddleware> _logger;
		private readonly HashSet<string> _contentTypesToCheck = new()
		{
			"application/json",
			"application/xml",
		};

		public AntiXssMiddleware(RequestDelegate next, IHtmlSanitizer htmlSanitizer, ILogger<AntiXssMiddleware> logger)
		{
			_next = next;
			_htmlSanitizer = htmlSanitizer;
			_logger = logger;
		}

		public async Task Invoke(HttpContext httpContext)
		{
			// The match is on the media type alone, so parameters such as charset are ignored.
			if (_contentTypesToCheck.Contains(httpContext.Request.ContentType?.Split(';')[0].Trim()))
			{
				// Buffering makes the body seekable, so it can be read here and rewound for the
				// handlers that follow.
				httpContext.Request.EnableBuffering();

				// leaveOpen keeps the request body open after this reader is disposed.
				using (var reader = new StreamReader(httpContext.Request.Body, Encoding.UTF8, true, bufferSize: -1, leaveOpen: true))
				{
					var body = await reader.ReadToEndAsync();
					var sanitizedBody = _htmlSanitizer.Sanitize(body);
					if (body != sanitizedBody)
					{
						using (_logger.BeginScope("{HttpRequestBody}", body))
						{
							_logger.LogWarning("XSS attack detected");
							throw new ValidationException("Запрос отклонён");
						}
					}
				}

				// Without this rewind, model binding downstream would find the stream at its end
				// and read an empty body.
				httpContext.Request.Body.Seek(0, SeekOrigin.Begin);
			}

			await _next.Invoke(httpContext);
		}
	}
}
