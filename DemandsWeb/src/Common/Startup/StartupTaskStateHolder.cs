/*
 * Holds a boolean startup-task flag that starts as false, and retry settings that default to 3
 * attempts and a delay of 2000.
 */
using Solo.Toolbox.StateHolders;
using Solo.Toolbox.Configurations;

namespace Demands.Web.Common.Startup
{
    public class StartupTaskStateHolder : StateHolder<bool>
    {
        public StartupTaskStateHolder() : base(false) { }
    }
    public class StartupTaskConfiguration : ICustomConfiguration
    {
        public int MaxRetryCount { get; set; } = 3;
        public int RetryDelay { get; set; } = 2000;
    }
}
