/*
 * Registers the application's configuration classes with dependency injection, all from one
 * IConfiguration. DemandsConfiguration goes through the options system and is also exposed as its
 * own type. Every other class is registered through the AddConfiguration extension, one type per
 * call.
 */
using Demands.Core;
using Demands.Core.Configurations;
using Demands.Printing.WordTemplates;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Solo.Toolbox.Extensions;

namespace Demands.Web.Common.Extensions
{
	public static partial class ServiceCollectionExtensions
	{
		public static void AddConfigurations(this IServiceCollection self, IConfiguration configuration)
		{
			// Binds to the configuration passed in as a whole rather than to a named section, so
			// the properties of DemandsConfiguration match top-level keys.
			self.AddOptions<DemandsConfiguration>().Bind(configuration);
			// Lets consumers inject the plain DemandsConfiguration instead of IOptions. Being a
			// singleton read from IOptions.Value, it keeps the values from its first resolution.
			self.AddSingleton(x => x.GetRequiredService<Microsoft.Extensions.Options.IOptions<DemandsConfiguration>>().Value);

			self.AddConfiguration<MdmConfiguration>(configuration);
			self.AddConfiguration<ContractorConfiguration>(configuration);
			self.AddConfiguration<DigitalSignatureConfiguration>(configuration); 
			self.AddConfiguration<EmailConfiguration>(configuration);
			self.AddConfiguration<ExpensesConfiguration>(configuration);
			self.AddConfiguration<FeedbackConfiguration>(configuration);
			self.AddConfiguration<FileServerConfiguration>(configuration);
			self.AddConfiguration<FileStorageConfiguration>(configuration);
			self.AddConfiguration<NotificationConfiguration>(configuration);
			self.AddConfiguration<OrganizationStampConfiguration>(configuration); 
			self.AddConfiguration<OrgStructureConfiguration>(configuration);
			self.AddConfiguration<SensitiveInformationConfiguration>(configuration);
			self.AddConfiguration<WatermarkConfiguration>(configuration);
			self.AddConfiguration<WebHooksConfiguration>(configuration);
			self.AddConfiguration<ConnectorConfiguration>(configuration);
			self.AddConfiguration<ApprovementConfiguration>(configuration);
			self.AddConfiguration<WordTemplatesConfiguration>(configuration);
		}
	}
}
