/*
 * When an MDM API host is configured, this task sends a POST to "login" through the named "mdm"
 * HTTP client at startup and fails on a non-success status. With no host configured, it returns
 * without doing anything.
 */
using System.Threading.Tasks;
using System.Threading;
using System.Net.Http;
using System;
using Demands.Infrastructure.Mdm;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Web.Common.Startup.Tasks
{
    public class MdmStartupTask : IStartupTask
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly IConfiguration _config;

        public MdmStartupTask(IServiceProvider serviceProvider, IConfiguration config)
        {
            _serviceProvider = serviceProvider;
            _config = config;
        }

        public async Task Run(CancellationToken ct)
        {
            if (_config.GetMdmApiHost().IsNullOrEmpty())
            {
                return;
            }

            var http = _serviceProvider.GetRequiredService<IHttpClientFactory>()
                .CreateClient("mdm");
            var request = new HttpRequestMessage(HttpMethod.Post, "login");
            // CancellationToken.None is passed instead of ct, so startup cancellation does not
            // abort this request.
            var response = await http.SendAsync(request, CancellationToken.None);
            // Any non-2xx response throws here and propagates out of Run.
            response.EnsureSuccessStatusCode();
        }
    }
}
