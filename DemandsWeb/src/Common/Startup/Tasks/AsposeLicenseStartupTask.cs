/*
 * A startup task that creates an AsposeLicense instance and discards it, completing synchronously
 * without using the cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Demands.Printing;

namespace Demands.Web.Common.Startup.Tasks
{
	public class AsposeLicenseStartupTask : IStartupTask
	{
		public Task Run(CancellationToken ct)
		{
			var l = new AsposeLicense(); //Activated in constructor
			return Task.CompletedTask;
		}
	}
}
