/*
 * Registers every concrete class in the given assembly that implements IStartupTask as a singleton
 * under that interface, so resolving IEnumerable<IStartupTask> yields one instance of each.
 */
using System;
using System.Linq;
using System.Reflection;
using Demands.Web.Common.Startup;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Web.Common.Extensions
{
    public static partial class ServiceCollectionExtensions
    {
        public static void AddStartupTasksFrom(this IServiceCollection self, Assembly assembly)
        {
            var interfaceType = typeof(IStartupTask);

            assembly.GetTypes().Where(x => x.GetInterfaces().Contains(interfaceType)).Where(x => !x.IsAbstract)
                .ToList().ForEach(x => self.AddSingleton(interfaceType, x));
        }
    }
}
