/*
 * Builds the demands-specific view of an organization by handing every step of an injected chain
 * one shared context. The context holds a new empty view and the source organization, and Build
 * returns the view that the steps fill in.
 */
using System.Threading.Tasks;

using Demands.Services.OrgStructure.Exceptions;

using Microsoft.Extensions.Logging;

using OrgStructure;
using OrgStructure.Model;

using Solo.Toolbox.Chains;

namespace Demands.Services.OrgStructure
{
	public class DemandsOrganizationViewBuilder : IOrganizationViewBuilder
	{
		private ILogger<DemandsOrganizationViewBuilder> logger;
		private readonly IChainRunner<IDemandsOrganizationViewBuilder> chainRunner;

		public DemandsOrganizationViewBuilder(ILogger<DemandsOrganizationViewBuilder> logger, IChainRunner<IDemandsOrganizationViewBuilder> chainRunner)
		{
			this.logger = logger;
			this.chainRunner = chainRunner;
		}

		public string Key => "DemandsOrganizationView";

		public async Task<object> Build(Organization organization)
		{
			logger.LogInformation("Organization view updating");
			var orgView = new DemandsOrganizationView();
			var context = new DemandsOrganizationViewBuilderContext(orgView, organization);
			try
			{
				// If a step throws EmptyOrgStructureException, a warning is logged and the view is
				// still returned as far as the steps got. Any other exception propagates.
				await chainRunner.RunAllSteps(x => x.Execute(context));
				logger.LogInformation("Organization view updated");
			}
			catch (EmptyOrgStructureException e)
			{
				logger.LogWarning(e.Message);
			}

			return orgView;
		}
	}
}
