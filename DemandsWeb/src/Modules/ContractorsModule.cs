/*
 * Chooses the contractor source at registration time: with UseFakes off the MDM-backed contractors
 * are added, otherwise the file-based ones.
 */
using Demands.Contractors.MdmClient;
using Demands.Core.Configurations;
using Demands.Infrastructure.Public.Extensions;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Web.Modules
{
    public class ContractorsModule : Common.IModule
    {
        private readonly ContractorConfiguration _config;

        /// <summary>
        /// The configuration section is read once, here, so the choice made in RegisterServices
        /// follows the values present at construction.
        /// </summary>
        public ContractorsModule(IConfiguration config)
        {
            _config = config.GetCustomConfig<ContractorConfiguration>();
        }

        public void RegisterServices(IServiceCollection services)
        {
            if (!_config.UseFakes)
            {
                services.AddMdmContractors();
            }
            else
            {
                services.AddFileContractors();
            }
        }

    }
}
