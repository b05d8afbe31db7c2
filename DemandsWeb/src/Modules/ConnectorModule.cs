/*
 * Registers the connector with a JSON package serializer and picks its transport from
 * ConnectorConfiguration: the test transport when UseFakes is set, otherwise a web transport
 * pointed at the configured API host and webhook path.
 */
using Demands.Core.Configurations;
using Demands.Infrastructure.Public;
using Demands.Infrastructure.Public.Extensions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Solo.Connect;
using Solo.Connect.Transport;

namespace Demands.Web.Modules
{
    public class ConnectorModule : Common.IModule
    {
        private readonly IConfiguration _config;

        public ConnectorModule(IConfiguration config)
        {
            _config = config;
        }

        public void RegisterServices(IServiceCollection services)
        {
            var connectorConfig = _config.GetCustomConfig<ConnectorConfiguration>();

            var builder = services.AddConnector<DemandsConnector>().UseJsonPackageSerializer();

            if (connectorConfig.UseFakes)
            {
                builder.UseTestTransport();
            }
            else
            {
                builder.UseWebTransport(x =>
                {
                    x.Host = connectorConfig.ApiHost;
                    x.WebHookUrlPath = connectorConfig.WebHookUrlPath;
                });
            }
            
            // TryAdd keeps an existing InMemoryTransportOptions registration and adds a default
            // singleton only when none exists, so the options are present whichever transport was
            // chosen.
            services.TryAddSingleton<InMemoryTransportOptions<DemandsConnector>>();
        }
    }
}
