/*
 * Binds SoloAiConfiguration from configuration and registers the implementation extractor
 * according to it. When UseFakes is set, a fake is registered; otherwise the real extractor is
 * registered along with a typed HttpClient for SoloAiClient whose base address is ApiHost.
 */
using Demands.Services.SoloAi;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Solo.Toolbox.Extensions;

namespace Demands.Infrastructure.SoloAi;

public static class ServiceCollectionExtensions
{
    public static void AddSoloAi(this IServiceCollection self, IConfiguration configuration)
    {
        var config = self.AddConfiguration<SoloAiConfiguration>(configuration);
        
        AddImplementationExtractor(self, config);
    }

    private static void AddImplementationExtractor(IServiceCollection self, SoloAiConfiguration config)
    {
        if (config.UseFakes)
        {
            self.TryAddTransient<IImplementationExtractor, FakeImplementationExtractor>();
            return;
        }

        // A blank ApiHost fails at registration time rather than at the first request.
        if (config.ApiHost.IsNullOrWhiteSpace())
        {
            throw new Exception("Invalid API host value for SoloAiConfiguration");
        }
        
        self.TryAddTransient<IImplementationExtractor, ImplementationExtractor>();
        self.AddHttpClient<SoloAiClient>(x => x.BaseAddress = new Uri(config.ApiHost));
    }
}
