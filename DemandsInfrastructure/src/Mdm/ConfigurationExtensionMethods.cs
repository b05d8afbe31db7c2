/*
 * Finds the host address for the MDM API from configuration, using the MDM section and falling
 * back to the contractor section's host when the MDM one is null.
 */
using Demands.Core.Configurations;
using Demands.Infrastructure.Public.Extensions;
using Microsoft.Extensions.Configuration;

namespace Demands.Infrastructure.Mdm;

public static class ConfigurationExtensionMethods
{
    public static string GetMdmApiHost(this IConfiguration self)
    {
        var mdmConfiguration = self.GetCustomConfig<MdmConfiguration>();
        var contractorconfiguration = self.GetCustomConfig<ContractorConfiguration>();
        return mdmConfiguration.ApiHost
               ?? contractorconfiguration.ApiHost;
    }
}
