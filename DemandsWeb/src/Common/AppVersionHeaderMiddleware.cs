/*
 * Adds a Solo-App-Version header to every response, holding the configured versions serialized as
 * a JSON array, then hands the request on; serialization is repeated per request.
 */
using Microsoft.AspNetCore.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace Demands.Web.Common
{
	public class AppVersionHeaderMiddleware
	{
		private RequestDelegate _next;
		private string[] _myAppVersions;

		public AppVersionHeaderMiddleware(RequestDelegate next, string[] versions)
		{
			_next = next;
			_myAppVersions = versions;
		}

		public async Task Invoke(HttpContext context)
		{
			var json = JsonSerializer.Serialize(_myAppVersions);
			context.Response.Headers.Append("Solo-App-Version", json);
			await _next.Invoke(context);
		}

	}
}
