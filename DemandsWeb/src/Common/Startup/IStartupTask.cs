/*
 * Defines startup work; Name defaults to the implementing class name, Order to zero.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Web.Common.Startup
{
    public interface IStartupTask
    {
        string Name => GetType().Name;

        int Order => 0;

        Task Run(CancellationToken ct);
    }
}
