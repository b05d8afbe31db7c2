/*
 * Builds one AutoMapper configuration at startup from each registered IAutomapperConfiguration and
 * installs it in Demands.Storage.Mapper. Additive type map creation lets several configurations
 * contribute to the same map. The combined configuration is validated first, so an unmapped
 * destination member throws before the mapper is set.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using AutoMapper.Internal;
using Demands.Core.Converters;
using Demands.Storage;

namespace Demands.Web.Common.Startup.Tasks
{
    public class AutomapperStartupTask : IStartupTask
    {
        private readonly IEnumerable<IAutomapperConfiguration> _automapperConfigurations;

        public int Order => -25;

        public Task Run(CancellationToken ct)
        {
            var configBuilder = new MapperConfigurationExpression();
            configBuilder.Internal().AllowAdditiveTypeMapCreation = true;

            _automapperConfigurations.ForEach(x => x.Configure(configBuilder));

            var configuration = new MapperConfiguration(configBuilder);
            configuration.AssertConfigurationIsValid();

            Demands.Storage.Mapper.SetMapper(configuration);
            return Task.CompletedTask;
        }

        public AutomapperStartupTask(IEnumerable<IAutomapperConfiguration> automapperConfigurations)
        {
            _automapperConfigurations = automapperConfigurations;
        }
    }
}
