/*
 * Registers every concrete type in the assembly that implements ITemplateWordFieldProvider as a
 * singleton under that contract, so resolving the contract's enumerable yields them all. Calling
 * this twice registers each type twice.
 */
using System.Linq;
using System.Reflection;
using Demands.Printing.WordTemplates;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Printing
{
  public static class ServiceCollectionExtensions
  {
    public static void AddTemplateComponentControlProviderFrom(this IServiceCollection self, Assembly assembly)
    {
      var contractType = typeof(ITemplateWordFieldProvider);
      assembly.GetTypes()
             .Where(x => contractType.IsAssignableFrom(x))
             .Where(x => !x.IsAbstract)
             .ForEach(x => self.Add(new ServiceDescriptor(contractType, x, ServiceLifetime.Singleton)));
    }
  }
}
