/*
 * Registers infrastructure services: patch and crypto configuration, a crypto service chosen by
 * configuration, parsing, sanitizing and declension engines, XML export, the AI client, and
 * declension rules, migration patches, change handlers and data seeders gathered from assemblies.
 */
using Demands.Application;
using Demands.Infrastructure;
using Demands.Infrastructure.Cryptography;
using Demands.Infrastructure.EdocXml.Extensions;
using Demands.Infrastructure.Language;
using Demands.Infrastructure.Patches;
using Demands.Infrastructure.ProcurationParsing;
using Demands.Infrastructure.SoloAi;
using Demands.Services;
using Demands.Services.Cryptography;
using Demands.Services.LanguageUtils.Declensions;
using Demands.Storage.Patches;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Solo.Toolbox.Extensions;

namespace Demands.Web.Modules
{
    public class InfrastructureModule : Common.IModule
    {
        private readonly IConfiguration _configuration;

        public InfrastructureModule(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public void RegisterServices(IServiceCollection services)
        {
            services.AddConfiguration<DocumentPatchConfiguration>(_configuration);

            // AddConfiguration returns the bound configuration, which lets the crypto
            // implementation be chosen at registration time: the test service when UseFakes is
            // set, the BouncyCastle one otherwise.
            CryptoConfiguration cryptoConfiguration = services.AddConfiguration<CryptoConfiguration>(_configuration);
            if (cryptoConfiguration.UseFakes)
            {
                services.AddSingleton<ICryptoService, TestCryptoService>();
            }
            else
            {
                services.AddSingleton<ICryptoService, BouncyCastleCryptoService>();
            }

            services.AddSingleton<IProcurationParser, ProcurationParser>();
            services.AddSingleton<IHtmlSanitizer, HtmlSanitizer>();
            services.AddSingleton<IDeclensionEngine, DeclensionEngine>();

            services.AddEdocXmlExporter();

            services.AddSoloAi(_configuration);

            // Declension rules, migration patches and data seeders are found by scanning the
            // assembly of the named marker type, so new ones are registered only if they live in
            // that assembly.
            services.AddDeclensionRulesFrom(typeof(IDeclensionEngine).Assembly);
            services.AddMigrationPatchesFrom(typeof(ImplementationTaskDocumentMigrationPatch).Assembly);

            services.AddLegacyChangeHandlers();
            
            services.AddDataSeedersFrom(typeof(Infrastructure.OrgGroupSeedLoader).Assembly);
        }
    }
}
